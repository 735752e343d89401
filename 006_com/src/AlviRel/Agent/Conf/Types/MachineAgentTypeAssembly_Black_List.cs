namespace AlviRel.Agent.Conf.Types
{
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeAssembly_Black_List", AnonymousType=true, Namespace="")]
    public class MachineAgentTypeAssembly_Black_List {
        
        [System.Xml.Serialization.XmlAttributeAttribute("blacklist-after-loads")]
        public int Blacklist_After_Loads {
            get;
            set;
        }
    }
}
