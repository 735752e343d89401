namespace AlviRel.Agent.Conf.Types
{
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeProcess_Monitor", AnonymousType=true, Namespace="")]
    public class MachineAgentTypeProcess_Monitor {
        
        [System.Xml.Serialization.XmlAttributeAttribute("report-all-iis-processes")]
        public bool Report_All_Iis_Processes {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Report_All_Iis_ProcessesSpecified {
            get;
            set;
        }
    }
}
