namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ControllerTypeSsl_Mutual_Auth", AnonymousType=true, Namespace="")]
    public class ControllerTypeSsl_Mutual_Auth {
        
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

        [System.ComponentModel.DefaultValueAttribute("false")]
        [System.Xml.Serialization.XmlAttributeAttribute("certificate")]
        public string Certificate {
            get {
                return this._certificate;
            }
            set {
                this._certificate = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private string _certificate = "false";
    }
}
