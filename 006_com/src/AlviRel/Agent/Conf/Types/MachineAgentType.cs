namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentType", Namespace="")]
    public class MachineAgentType {

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<MachineAgentTypeInstrumentationInstrumentor> _instrumentation;

        [System.Xml.Serialization.XmlElementAttribute("tier")]
        public MachineAgentTypeTier Tier {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("node")]
        public MachineAgentTypeNode Node {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("instrumentation")]
        [System.Xml.Serialization.XmlArrayItemAttribute("instrumentor", IsNullable=false)]
        public System.Collections.Generic.List<MachineAgentTypeInstrumentationInstrumentor> Instrumentation {
            get {
                return this._instrumentation;
            }
            set {
                this._instrumentation = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InstrumentationSpecified {
            get {
                return ((this.Instrumentation != null) 
                            && (this.Instrumentation.Count != 0));
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("perf-counters")]
        public MachineAgentTypePerf_Counters Perf_Counters {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("assembly-black-list")]
        public MachineAgentTypeAssembly_Black_List Assembly_Black_List {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("historical-nodes")]
        public MachineAgentTypeHistorical_Nodes Historical_Nodes {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("machine-snapshot")]
        public MachineAgentTypeMachine_Snapshot Machine_Snapshot {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("clrcrash-reporting")]
        public MachineAgentTypeClrcrash_Reporting Clrcrash_Reporting {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("process-monitor")]
        public MachineAgentTypeProcess_Monitor Process_Monitor {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("metrics")]
        public MachineAgentTypeMetrics Metrics {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("namedpipe-overlapped")]
        public MachineAgentTypeNamedpipe_Overlapped Namedpipe_Overlapped {
            get;
            set;
        }
    }
}
