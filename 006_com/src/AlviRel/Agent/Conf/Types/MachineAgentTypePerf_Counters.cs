namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypePerf_Counters", AnonymousType=true, Namespace="")]
    public class MachineAgentTypePerf_Counters {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<MachineAgentTypePerf_CountersPerf_Counter> _perf_Counter;
        
        [System.Xml.Serialization.XmlElementAttribute("perf-counter")]
        public System.Collections.Generic.List<MachineAgentTypePerf_CountersPerf_Counter> Perf_Counter {
            get {
                return this._perf_Counter;
            }
            set {
                this._perf_Counter = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Perf_CounterSpecified {
            get {
                return ((this.Perf_Counter != null) 
                            && (this.Perf_Counter.Count != 0));
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("cache-timeout-in-secs")]
        public int Cache_Timeout_In_Secs {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Cache_Timeout_In_SecsSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("update-interval-in-secs")]
        public int Update_Interval_In_Secs {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Update_Interval_In_SecsSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        public bool Enabled {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnabledSpecified {
            get;
            set;
        }
    }
}
