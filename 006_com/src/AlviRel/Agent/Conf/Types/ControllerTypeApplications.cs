namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ControllerTypeApplications", AnonymousType=true, Namespace="")]
    public class ControllerTypeApplications {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ControllerTypeApplicationsApplication> _application;
        
        [System.Xml.Serialization.XmlElementAttribute("application")]
        public System.Collections.Generic.List<ControllerTypeApplicationsApplication> Application {
            get {
                return this._application;
            }
            set {
                this._application = value;
            }
        }
    }
}
