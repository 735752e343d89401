namespace AlviRel.Agent.Conf.Types {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeValidate_Il", Namespace="", AnonymousType=true)]
    public class ProfilerTypeValidate_Il {
        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        public bool Enabled {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnabledSpecified {
            get;
            set;
        }
    }
}
