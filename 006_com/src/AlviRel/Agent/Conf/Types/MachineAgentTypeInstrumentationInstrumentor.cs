namespace AlviRel.Agent.Conf.Types
{
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeInstrumentationInstrumentor", AnonymousType=true, Namespace="")]
    public class MachineAgentTypeInstrumentationInstrumentor {
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        public bool Enabled {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("args")]
        public string Args {
            get;
            set;
        }
    }
}
