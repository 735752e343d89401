namespace AlviRel.Agent.Conf.Types
{
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeHistorical_Nodes", AnonymousType=true, Namespace="")]
    public class MachineAgentTypeHistorical_Nodes {
        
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
    }
}
