namespace AlviRel.Agent.Conf.Types {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentBaseTypeEum", Namespace="", AnonymousType=true)]
    public class AppAgentBaseTypeEum {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _enabled = true;

        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enabled {
            get {
                return this._enabled;
            }
            set {
                this._enabled = value;
            }
        }
    }
}
