namespace AlviRel.Agent.Conf.Types {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AlviRelAgentType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("alvirel-agent", Namespace="", IsNullable=false)]
    public class AlviRelAgentType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<SensitiveDataFiltersTypeSensitive_Data_Filter> _sensitive_Data_Filters;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<SensitiveUrlFiltersTypeSensitive_Url_Filter> _sensitive_Url_Filters;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<SensitiveMessageFiltersTypeSensitive_Message_Filter> _sensitive_Message_Filters;
        
        [System.Xml.Serialization.XmlElementAttribute("controller")]
        public ControllerType Controller {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("machine-agent")]
        public MachineAgentType Machine_Agent {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("app-agents")]
        public AppAgentsType App_Agents {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("sensitive-data-filters")]
        [System.Xml.Serialization.XmlArrayItemAttribute("sensitive-data-filter", IsNullable=false)]
        public System.Collections.Generic.List<SensitiveDataFiltersTypeSensitive_Data_Filter> Sensitive_Data_Filters {
            get {
                return this._sensitive_Data_Filters;
            }
            set {
                this._sensitive_Data_Filters = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sensitive_Data_FiltersSpecified {
            get {
                return ((this.Sensitive_Data_Filters != null) 
                            && (this.Sensitive_Data_Filters.Count != 0));
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("sensitive-url-filters")]
        [System.Xml.Serialization.XmlArrayItemAttribute("sensitive-url-filter", IsNullable=false)]
        public System.Collections.Generic.List<SensitiveUrlFiltersTypeSensitive_Url_Filter> Sensitive_Url_Filters {
            get {
                return this._sensitive_Url_Filters;
            }
            set {
                this._sensitive_Url_Filters = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sensitive_Url_FiltersSpecified {
            get {
                return ((this.Sensitive_Url_Filters != null) 
                            && (this.Sensitive_Url_Filters.Count != 0));
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("sensitive-message-filters")]
        [System.Xml.Serialization.XmlArrayItemAttribute("sensitive-message-filter", IsNullable=false)]
        public System.Collections.Generic.List<SensitiveMessageFiltersTypeSensitive_Message_Filter> Sensitive_Message_Filters {
            get {
                return this._sensitive_Message_Filters;
            }
            set {
                this._sensitive_Message_Filters = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sensitive_Message_FiltersSpecified {
            get {
                return ((this.Sensitive_Message_Filters != null) 
                            && (this.Sensitive_Message_Filters.Count != 0));
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("config-override-transformation")]
        public string Config_Override_Transformation {
            get;
            set;
        }
    }
}
