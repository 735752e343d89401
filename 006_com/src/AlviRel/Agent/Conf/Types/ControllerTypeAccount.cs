using System;
using System.Xml.Serialization;

namespace AlviRel.Agent.Conf.Types {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ControllerTypeAccount", AnonymousType=true, Namespace="")]
    public class ControllerTypeAccount {
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("password")]
        public string Password {
            get;
            set;
        }
    }
}
