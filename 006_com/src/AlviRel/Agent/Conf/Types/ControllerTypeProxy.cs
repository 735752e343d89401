namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ControllerTypeProxy", AnonymousType=true, Namespace="")]
    public class ControllerTypeProxy {
        
        [System.Xml.Serialization.XmlElementAttribute("authentication")]
        public ControllerTypeProxyAuthentication Authentication {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("host")]
        public string Host {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("port")]
        public int Port {
            get;
            set;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        public bool Enabled {
            get {
                return this._enabled;
            }
            set {
                this._enabled = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _enabled = true;
    }
}
