using System;
using System.Xml.Serialization;


namespace AlviRel.Agent.Conf.Types {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ControllerTypeApplicationsApplication", AnonymousType=true, Namespace="")]
    public class ControllerTypeApplicationsApplication {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _default;
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get;
            set;
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute("default")]
        public bool Default {
            get {
                return this._default;
            }
            set {
                this._default = value;
            }
        }
    }
}
