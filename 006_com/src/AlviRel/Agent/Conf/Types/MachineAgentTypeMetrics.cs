using System;
using System.Xml.Serialization;


namespace AlviRel.Agent.Conf.Types {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeMetrics", AnonymousType=true, Namespace="")]
    public class MachineAgentTypeMetrics {
        
        [System.Xml.Serialization.XmlElementAttribute("perf-metrics")]
        public MachineAgentTypeMetricsPerf_Metrics Perf_Metrics {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("max-metrics")]
        public int Max_Metrics {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Max_MetricsSpecified {
            get;
            set;
        }
    }
}
