namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeInstrumentation", AnonymousType=true, Namespace="")]
    public class MachineAgentTypeInstrumentation {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<MachineAgentTypeInstrumentationInstrumentor> _instrumentor;
        
        [System.Xml.Serialization.XmlElementAttribute("instrumentor")]
        public System.Collections.Generic.List<MachineAgentTypeInstrumentationInstrumentor> Instrumentor {
            get {
                return this._instrumentor;
            }
            set {
                this._instrumentor = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InstrumentorSpecified {
            get {
                return ((this.Instrumentor != null) 
                            && (this.Instrumentor.Count != 0));
            }
        }
    }
}
