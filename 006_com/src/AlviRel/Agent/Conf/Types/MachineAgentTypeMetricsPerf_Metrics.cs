namespace AlviRel.Agent.Conf.Types
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeMetricsPerf_Metrics", AnonymousType=true, Namespace="")]
    public class MachineAgentTypeMetricsPerf_Metrics {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<MachineAgentTypeMetricsPerf_MetricsPerf_Metric> _perf_Metric;
        
        [System.Xml.Serialization.XmlElementAttribute("perf-metric")]
        public System.Collections.Generic.List<MachineAgentTypeMetricsPerf_MetricsPerf_Metric> Perf_Metric {
            get {
                return this._perf_Metric;
            }
            set {
                this._perf_Metric = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Perf_MetricSpecified {
            get {
                return ((this.Perf_Metric != null) 
                            && (this.Perf_Metric.Count != 0));
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(3)]
        [System.Xml.Serialization.XmlAttributeAttribute("priority-level")]
        public int Priority_Level {
            get {
                return this._priority_Level;
            }
            set {
                this._priority_Level = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private int _priority_Level = 3;
    }
}
