using System;
using System.Collections.Generic;
using System.IO;

namespace AlviRel.Agent.Conf.Types
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentTypeTier", Namespace="", AnonymousType=true)]
    public partial class AppAgentTypeTier
    {
        private string nameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentTypeNode", Namespace="", AnonymousType=true)]
    public partial class AppAgentTypeNode
    {
        private string nameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeIISApplications", Namespace="", AnonymousType=true)]
    public partial class AppAgentsTypeIISApplications
    {
        private System.Collections.Generic.List<AppAgentsTypeIISApplicationsApplication> applicationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("application")]
        public System.Collections.Generic.List<AppAgentsTypeIISApplicationsApplication> Application
        {
            get
            {
                return this.applicationField;
            }
            set
            {
                this.applicationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ApplicationSpecified
        {
            get
            {
                return this.Application != null && this.Application.Count > 0;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeIISApplicationsApplication", Namespace="")]
    public partial class AppAgentsTypeIISApplicationsApplication : AppAgentType
    {
        private string pathField;
        private string siteField;
        private string portField;
        private string app_Domain_Name;
        private bool _site_Regex;
        private bool _iis_Application_Name_Enabled;        
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("path")]
        public string Path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("site")]
        public string Site
        {
            get
            {
                return this.siteField;
            }
            set
            {
                this.siteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("port")]
        public string Port
        {
            get
            {
                return this.portField;
            }
            set
            {
                this.portField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("app-domain-name")]
        public string App_Domain_Name
        {
            get
            {
                return this.app_Domain_Name;
            }
            set
            {
                this.app_Domain_Name = value;
            }
        }   
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("site-regex")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Site_Regex
        {
            get
            {
                return this._site_Regex;
            }
            set
            {
                this._site_Regex = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("iis-application-name-enabled")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Iis_Application_Name_Enabled
        {
            get
            {
                return this._iis_Application_Name_Enabled;
            }
            set
            {
                this._iis_Application_Name_Enabled = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeIISProfilers", Namespace="", AnonymousType=true)]
    public partial class AppAgentsTypeIISProfilers
    {
        private System.Collections.Generic.List<AppAgentsTypeIISProfilersProfiler> profilerField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("profiler")]
        public System.Collections.Generic.List<AppAgentsTypeIISProfilersProfiler> Profiler
        {
            get
            {
                return this.profilerField;
            }
            set
            {
                this.profilerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProfilerSpecified
        {
            get
            {
                return this.Profiler != null && this.Profiler.Count > 0;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeIISProfilersProfiler", Namespace="")]
    public partial class AppAgentsTypeIISProfilersProfiler: ProfilerType
    {
        private string application_PoolField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("application-pool")]
        public string Application_Pool
        {
            get
            {
                return this.application_PoolField;
            }
            set
            {
                this.application_PoolField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeStandalone_Applications", Namespace="", AnonymousType=true)]
    public partial class AppAgentsTypeStandalone_Applications
    {
        private System.Collections.Generic.List<AppAgentsTypeStandalone_ApplicationsStandalone_Application> standalone_ApplicationField;

        private bool _enabled = true;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("standalone-application")]
        public System.Collections.Generic.List<AppAgentsTypeStandalone_ApplicationsStandalone_Application> Standalone_Application
        {
            get
            {
                return this.standalone_ApplicationField;
            }
            set
            {
                this.standalone_ApplicationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Standalone_ApplicationSpecified
        {
            get
            {
                return this.Standalone_Application != null && this.Standalone_Application.Count > 0;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeStandalone_ApplicationsStandalone_Application", Namespace="")]
    public partial class AppAgentsTypeStandalone_ApplicationsStandalone_Application: AppAgentWithProfilerType
    {
        private string executableField;

        private string app_Domain_Name;
        
        private string command_Line;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("executable")]
        public string Executable
        {
            get
            {
                return this.executableField;
            }
            set
            {
                this.executableField = value;
            }
        }
   
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("app-domain-name")]
        public string App_Domain_Name
        {
            get
            {
                return this.app_Domain_Name;
            }
            set
            {
                this.app_Domain_Name = value;
            }
        }       
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("command-line")]
        public string Command_Line
        {
            get
            {
                return this.command_Line;
            }
            set
            {
                this.command_Line = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeWindows_Services", Namespace="", AnonymousType=true)]
    public partial class AppAgentsTypeWindows_Services
    {
        private System.Collections.Generic.List<AppAgentsTypeWindows_ServicesWindows_Service> windows_ServiceField;
        private bool _enabled = true;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("windows-service")]
        public System.Collections.Generic.List<AppAgentsTypeWindows_ServicesWindows_Service> Windows_Service
        {
            get
            {
                return this.windows_ServiceField;
            }
            set
            {
                this.windows_ServiceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Windows_ServiceSpecified
        {
            get
            {
                return this.Windows_Service != null && this.Windows_Service.Count > 0;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeWindows_ServicesWindows_Service", Namespace="")]
    public partial class AppAgentsTypeWindows_ServicesWindows_Service: AppAgentWithProfilerType
    {
        private string nameField;

        private string app_Domain_Name;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
  
                /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("app-domain-name")]
        public string App_Domain_Name
        {
            get
            {
                return this.app_Domain_Name;
            }
            set
            {
                this.app_Domain_Name = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentWithProfilerType", Namespace="")]
    [System.Xml.Serialization.XmlInclude(typeof(AppAgentsTypeStandalone_ApplicationsStandalone_Application))]
    [System.Xml.Serialization.XmlInclude(typeof(AppAgentsTypeWindows_ServicesWindows_Service))]
    public partial class AppAgentWithProfilerType : AppAgentType
    {
        private ProfilerType profilerField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("profiler")]
        public ProfilerType Profiler
        {
            get
            {
                return this.profilerField;
            }
            set
            {
                this.profilerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("SensitiveDataFiltersType", Namespace="")]
    public partial class SensitiveDataFiltersType
    {
        private System.Collections.Generic.List<SensitiveDataFiltersTypeSensitive_Data_Filter> sensitive_Data_FilterField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sensitive-data-filter")]
        public System.Collections.Generic.List<SensitiveDataFiltersTypeSensitive_Data_Filter> Sensitive_Data_Filter
        {
            get
            {
                return this.sensitive_Data_FilterField;
            }
            set
            {
                this.sensitive_Data_FilterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sensitive_Data_FilterSpecified
        {
            get
            {
                return this.Sensitive_Data_Filter != null && this.Sensitive_Data_Filter.Count > 0;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("SensitiveDataFiltersTypeSensitive_Data_Filter", Namespace="", AnonymousType=true)]
    public partial class SensitiveDataFiltersTypeSensitive_Data_Filter
    {
        private string applies_To;
        private string match_Type;
        private string match_Pattern;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("applies-to")]
        public string Applies_To
        {
            get
            {
                return this.applies_To;
            }
            set
            {
                this.applies_To = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("match-type")]
        public string Match_Type
        {
            get
            {
                return this.match_Type;
            }
            set
            {
                this.match_Type = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("match-pattern")]
        public string Match_Pattern
        {
            get
            {
                return this.match_Pattern;
            }
            set
            {
                this.match_Pattern = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("SensitiveUrlFiltersType", Namespace="")]
    public partial class SensitiveUrlFiltersType
    {
        private System.Collections.Generic.List<SensitiveUrlFiltersTypeSensitive_Url_Filter> sensitive_Url_FilterField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sensitive-url-filter")]
        public System.Collections.Generic.List<SensitiveUrlFiltersTypeSensitive_Url_Filter> Sensitive_Url_Filter
        {
            get
            {
                return this.sensitive_Url_FilterField;
            }
            set
            {
                this.sensitive_Url_FilterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sensitive_Url_FilterSpecified
        {
            get
            {
                return this.Sensitive_Url_Filter != null && this.Sensitive_Url_Filter.Count > 0;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("SensitiveUrlFiltersTypeSensitive_Url_Filter", Namespace="", AnonymousType=true)]
    public partial class SensitiveUrlFiltersTypeSensitive_Url_Filter
    {
        private string delimiter;
        
        private string segment;
        
        private string match_Filter;

        private string match_Pattern;
        
        private string param_Pattern;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("delimiter")]
        public string Delimiter {
            get {
                return this.delimiter;
            }
            set {
                this.delimiter = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("segment")]
        public string Segment {
            get {
                return this.segment;
            }
            set {
                this.segment = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("match-filter")]
        public string Match_Filter {
            get {
                return this.match_Filter;
            }
            set {
                this.match_Filter = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("match-pattern")]
        public string Match_Pattern {
            get {
                return this.match_Pattern;
            }
            set {
                this.match_Pattern = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("param-pattern")]
        public string Param_Pattern {
            get {
                return this.param_Pattern;
            }
            set {
                this.param_Pattern = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("SensitiveMessageFiltersType", Namespace="")]
    public partial class SensitiveMessageFiltersType
    {
        private System.Collections.Generic.List<SensitiveMessageFiltersTypeSensitive_Message_Filter> sensitive_Message_FilterField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sensitive-message-filter")]
        public System.Collections.Generic.List<SensitiveMessageFiltersTypeSensitive_Message_Filter> Sensitive_Message_Filter
        {
            get
            {
                return this.sensitive_Message_FilterField;
            }
            set
            {
                this.sensitive_Message_FilterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sensitive_Message_FilterSpecified
        {
            get
            {
                return this.Sensitive_Message_Filter != null && this.Sensitive_Message_Filter.Count > 0;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("SensitiveMessageFiltersTypeSensitive_Message_Filter", Namespace="", AnonymousType=true)]
    public partial class SensitiveMessageFiltersTypeSensitive_Message_Filter
    {
        private string message_Type;
        private string match_Type;
        private string match_Pattern;
        private string redaction_Regex;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("message-type")]
        public string Message_Type
        {
            get
            {
                return this.message_Type;
            }
            set
            {
                this.message_Type = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("match-type")]
        public string Match_Type
        {
            get
            {
                return this.match_Type;
            }
            set
            {
                this.match_Type = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("match-pattern")]
        public string Match_Pattern
        {
            get
            {
                return this.match_Pattern;
            }
            set
            {
                this.match_Pattern = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("redaction-regex")]
        public string Redaction_Regex {
            get {
                return this.redaction_Regex;
            }
            set {
                this.redaction_Regex = value;
            }
        }
    }
}
