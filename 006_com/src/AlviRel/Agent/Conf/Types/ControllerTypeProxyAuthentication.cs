namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ControllerTypeProxyAuthentication", AnonymousType=true, Namespace="")]
    public class ControllerTypeProxyAuthentication {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _enabled;
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        public bool Enabled {
            get {
                return this._enabled;
            }
            set {
                this._enabled = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("user_name")]
        public string User_Name {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("password")]
        public string Password {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("domain")]
        public string Domain {
            get;
            set;
        }
    }
}
