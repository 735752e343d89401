namespace AlviRel.Agent.Conf.Types
{
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypePerf_CountersPerf_Counter", AnonymousType=true, Namespace="")]
    public class MachineAgentTypePerf_CountersPerf_Counter {
        
        [System.Xml.Serialization.XmlAttributeAttribute("cat")]
        public string Cat {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("instance")]
        public string Instance {
            get;
            set;
        }
    }
}
