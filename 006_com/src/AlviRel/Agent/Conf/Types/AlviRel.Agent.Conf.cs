namespace AlviRel.Agent.Conf.Types {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("DisabledFeaturesType", Namespace="")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DisabledFeaturesType {
        
        private string _value = "NONE";
        
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        [System.ComponentModel.DefaultValueAttribute("NONE")]
        public string Value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeEvent_Mask", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeEvent_Mask {
        
        private ulong valueField;
        
        private bool filterFieldSpecified;

        private ulong filterField;
        
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public ulong Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("filter")]
        public ulong Filter {
            get {
                return this.filterField;
            }
            set {
                this.filterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilterSpecified {
            get {
                return this.filterFieldSpecified;
            }
            set {
                this.filterFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeEvent_Mask_Overrides", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeEvent_Mask_Overrides {
        
        private ProfilerTypeEvent_Mask_OverridesInlining inliningField;
        
        [System.Xml.Serialization.XmlElementAttribute("inlining")]
        public ProfilerTypeEvent_Mask_OverridesInlining Inlining {
            get {
                return this.inliningField;
            }
            set {
                this.inliningField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeEvent_Mask_OverridesInlining", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeEvent_Mask_OverridesInlining {
        
        private ProfilerTypeEvent_Mask_OverridesInliningMode _mode;
        
        [System.Xml.Serialization.XmlAttributeAttribute("mode")]
        [System.ComponentModel.DefaultValueAttribute(ProfilerTypeEvent_Mask_OverridesInliningMode.Auto)]
        public ProfilerTypeEvent_Mask_OverridesInliningMode Mode {
            get {
                return this._mode;
            }
            set {
                this._mode = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeRuntime_Reinstrumentation", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeRuntime_Reinstrumentation {
        
        private bool _enabled = true;
        
        private uint _interval = 60000;
        
        private uint _config_Update_Retry = 10;
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute("interval")]
        [System.ComponentModel.DefaultValueAttribute(60000L)]
        public uint Interval {
            get {
                return this._interval;
            }
            set {
                this._interval = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("config-update-retry")]
        [System.ComponentModel.DefaultValueAttribute(10L)]
        public uint Config_Update_Retry {
            get {
                return this._config_Update_Retry;
            }
            set {
                this._config_Update_Retry = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeInstrumentation_Launchcondition", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeInstrumentation_Launchcondition {
        
        private System.Collections.Generic.List<ProfilerTypeInstrumentation_LaunchconditionProcessesProcess> _processes;

        private bool _enabled = true;
        
        
        [System.Xml.Serialization.XmlArrayAttribute("processes")]
        [System.Xml.Serialization.XmlArrayItemAttribute("process")]
        public System.Collections.Generic.List<ProfilerTypeInstrumentation_LaunchconditionProcessesProcess> Processes {
            get {
                return this._processes;
            }
            set {
                this._processes = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessesSpecified {
            get {
                if (this.Processes != null) {
                    return this.Processes.Count != 0;
                }
                return false;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeInstrumentation_LaunchconditionProcesses", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeInstrumentation_LaunchconditionProcesses {
        
        private System.Collections.Generic.List<ProfilerTypeInstrumentation_LaunchconditionProcessesProcess> _process;
        
        [System.Xml.Serialization.XmlElementAttribute("process")]
        public System.Collections.Generic.List<ProfilerTypeInstrumentation_LaunchconditionProcessesProcess> Process {
            get {
                return this._process;
            }
            set {
                this._process = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessSpecified {
            get {
                if (this.Process != null) {
                    return this.Process.Count != 0;
                }
                return false;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeInstrumentation_LaunchconditionProcessesProcess", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeInstrumentation_LaunchconditionProcessesProcess {
        
        private string nameField;
        
        private string _launchcondition = "Always";
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("launchcondition")]
        [System.ComponentModel.DefaultValueAttribute("Always")]
        public string Launchcondition {
            get {
                return this._launchcondition;
            }
            set {
                this._launchcondition = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAgent_Bootstrap_Instrumentations", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeAgent_Bootstrap_Instrumentations {
        
        private System.Collections.Generic.List<ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentation> _instrumentation;
        
        [System.Xml.Serialization.XmlElementAttribute("instrumentation")]
        public System.Collections.Generic.List<ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentation> Instrumentation {
            get {
                return this._instrumentation;
            }
            set {
                this._instrumentation = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InstrumentationSpecified {
            get {
                if (this.Instrumentation != null) {
                    return this.Instrumentation.Count != 0;
                }
                return false;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentation", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentation {
        
        private string fullmethodsignatureField;
        
        private bool _enabled = true;

        private ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type _method_Transformation_Type = ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type.Epilogue;

        [System.Xml.Serialization.XmlAttributeAttribute("fullmethodsignature")]
        public string Fullmethodsignature {
            get {
                return this.fullmethodsignatureField;
            }
            set {
                this.fullmethodsignatureField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute("method-transformation-type")]
        [System.ComponentModel.DefaultValueAttribute(ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type.Epilogue)]
        public ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type Method_Transformation_Type {
            get {
                return this._method_Transformation_Type;
            }
            set {
                this._method_Transformation_Type = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeIIS", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentsTypeIIS {
        
        private AppAgentsTypeIISAutomatic automaticField;
        
        private System.Collections.Generic.List<AppAgentsTypeIISApplication_PoolsApplication_Pool> _application_Pools;

        private System.Collections.Generic.List<AppAgentsTypeIISApplicationsApplication> _applications;

        private System.Collections.Generic.List<AppAgentsTypeIISProfilersProfiler> _profilers;

        private bool _enabled = true;

        private bool mark_Webgarden_Nodes_HistoricalField;
        
        private bool mark_Webgarden_Nodes_HistoricalFieldSpecified;
        
        private bool exclude_Child_ApplicationsField;
        
        private bool exclude_Child_ApplicationsFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("automatic")]
        public AppAgentsTypeIISAutomatic Automatic {
            get {
                return this.automaticField;
            }
            set {
                this.automaticField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("application-pools")]
        [System.Xml.Serialization.XmlArrayItemAttribute("application-pool")]
        public System.Collections.Generic.List<AppAgentsTypeIISApplication_PoolsApplication_Pool> Application_Pools {
            get {
                return this._application_Pools;
            }
            set {
                this._application_Pools = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Application_PoolsSpecified {
            get {
                if (this.Application_Pools != null) {
                    return this.Application_Pools.Count != 0;
                }
                return false;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("applications")]
        [System.Xml.Serialization.XmlArrayItemAttribute("application")]
        public System.Collections.Generic.List<AppAgentsTypeIISApplicationsApplication> Applications {
            get {
                return this._applications;
            }
            set {
                this._applications = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ApplicationsSpecified {
            get {
                if (this.Applications != null) {
                    return this.Applications.Count != 0;
                }
                return false;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("profilers")]
        [System.Xml.Serialization.XmlArrayItemAttribute("profiler")]
        public System.Collections.Generic.List<AppAgentsTypeIISProfilersProfiler> Profilers {
            get {
                return this._profilers;
            }
            set {
                this._profilers = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProfilersSpecified {
            get {
                if (this.Profilers != null) {
                    return this.Profilers.Count != 0;
                }
                return false;
            }
        }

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
        
        [System.Xml.Serialization.XmlAttributeAttribute("mark-webgarden-nodes-historical")]
        public bool Mark_Webgarden_Nodes_Historical {
            get {
                return this.mark_Webgarden_Nodes_HistoricalField;
            }
            set {
                this.mark_Webgarden_Nodes_HistoricalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Mark_Webgarden_Nodes_HistoricalSpecified {
            get {
                return this.mark_Webgarden_Nodes_HistoricalFieldSpecified;
            }
            set {
                this.mark_Webgarden_Nodes_HistoricalFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("exclude-child-applications")]
        public bool Exclude_Child_Applications {
            get {
                return this.exclude_Child_ApplicationsField;
            }
            set {
                this.exclude_Child_ApplicationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Exclude_Child_ApplicationsSpecified {
            get {
                return this.exclude_Child_ApplicationsFieldSpecified;
            }
            set {
                this.exclude_Child_ApplicationsFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeIISAutomatic", Namespace="")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentsTypeIISAutomatic : AppAgentBaseType {
        
        private ProfilerType profilerField;
        
        private bool _iis_Application_Name_Enabled;
        
        [System.Xml.Serialization.XmlElementAttribute("profiler")]
        public ProfilerType Profiler {
            get {
                return this.profilerField;
            }
            set {
                this.profilerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("iis-application-name-enabled")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Iis_Application_Name_Enabled {
            get {
                return this._iis_Application_Name_Enabled;
            }
            set {
                this._iis_Application_Name_Enabled = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeIISApplication_PoolsApplication_Pool))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeIISApplicationsApplication))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeIISAutomatic))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeStandalone_ApplicationsStandalone_Application))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeWindows_ServicesWindows_Service))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentWithProfilerType))]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentBaseType", Namespace="")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentBaseType {
        
        private AppAgentBaseTypeSecurity securityField;
        
        private AppAgentBaseTypeEum eumField;
        
        private System.Collections.Generic.List<AppAgentBaseTypeInterceptorsInterceptor> _interceptors;

        private AppAgentBaseTypeProperties propertiesField;
        
        private AppAgentBaseTypeIpc ipcField;
        
        private AppAgentBaseTypeApp_Agent_Configuration app_Agent_ConfigurationField;
        
        private bool _enabled = true;

        private string controller_ApplicationField;

        [System.Xml.Serialization.XmlElementAttribute("security")]
        public AppAgentBaseTypeSecurity Security {
            get {
                return this.securityField;
            }
            set {
                this.securityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("eum")]
        public AppAgentBaseTypeEum Eum {
            get {
                return this.eumField;
            }
            set {
                this.eumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("interceptors")]
        [System.Xml.Serialization.XmlArrayItemAttribute("interceptor")]
        public System.Collections.Generic.List<AppAgentBaseTypeInterceptorsInterceptor> Interceptors {
            get {
                return this._interceptors;
            }
            set {
                this._interceptors = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterceptorsSpecified {
            get {
                if (this.Interceptors != null) {
                    return this.Interceptors.Count != 0;
                }
                return false;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("properties")]
        public AppAgentBaseTypeProperties Properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ipc")]
        public AppAgentBaseTypeIpc Ipc {
            get {
                return this.ipcField;
            }
            set {
                this.ipcField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("app-agent-configuration")]
        public AppAgentBaseTypeApp_Agent_Configuration App_Agent_Configuration {
            get {
                return this.app_Agent_ConfigurationField;
            }
            set {
                this.app_Agent_ConfigurationField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute("controller-application")]
        public string Controller_Application {
            get {
                return this.controller_ApplicationField;
            }
            set {
                this.controller_ApplicationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentBaseTypeSecurity", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentBaseTypeSecurity {

        private bool _getterchains = true;
        
        [System.Xml.Serialization.XmlAttributeAttribute("getterchains")]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Getterchains {
            get {
                return this._getterchains;
            }
            set {
                this._getterchains = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentBaseTypeInterceptors", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentBaseTypeInterceptors {
        
        private System.Collections.Generic.List<AppAgentBaseTypeInterceptorsInterceptor> _interceptor;
        
        [System.Xml.Serialization.XmlElementAttribute("interceptor")]
        public System.Collections.Generic.List<AppAgentBaseTypeInterceptorsInterceptor> Interceptor {
            get {
                return this._interceptor;
            }
            set {
                this._interceptor = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterceptorSpecified {
            get {
                if (this.Interceptor != null) {
                    return this.Interceptor.Count != 0;
                }
                return false;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentBaseTypeInterceptorsInterceptor", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentBaseTypeInterceptorsInterceptor {        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        public bool Enabled {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentBaseTypeProperties", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentBaseTypeProperties {
       
        [System.Xml.Serialization.XmlAttributeAttribute("thread_array_use_tls")]
        public bool Thread_Array_Use_Tls {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Thread_Array_Use_TlsSpecified {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentBaseTypeIpc", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentBaseTypeIpc {        
        [System.Xml.Serialization.XmlAttributeAttribute("connect-timeout")]
        public uint Connect_Timeout {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Connect_TimeoutSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("response-timeout-default")]
        public int Response_Timeout_Default {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Response_Timeout_DefaultSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("response-timeout-performance-counters")]
        public int Response_Timeout_Performance_Counters {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Response_Timeout_Performance_CountersSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("response-timeout-instance-counts")]
        public int Response_Timeout_Instance_Counts {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Response_Timeout_Instance_CountsSpecified {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentBaseTypeApp_Agent_Configuration", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentBaseTypeApp_Agent_Configuration {
        
        private System.Collections.Generic.List<System.Xml.XmlElement> _any;
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlElement> Any {
            get {
                return this._any;
            }
            set {
                this._any = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnySpecified {
            get {
                if (this.Any != null) {
                    return this.Any.Count != 0;
                }
                return false;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeIISApplication_Pools", Namespace="", AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentsTypeIISApplication_Pools {
        
        private System.Collections.Generic.List<AppAgentsTypeIISApplication_PoolsApplication_Pool> application_PoolField;
        
        [System.Xml.Serialization.XmlElementAttribute("application-pool")]
        public System.Collections.Generic.List<AppAgentsTypeIISApplication_PoolsApplication_Pool> Application_Pool {
            get {
                return this.application_PoolField;
            }
            set {
                this.application_PoolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Application_PoolSpecified {
            get {
                if (this.Application_Pool != null) {
                    return this.Application_Pool.Count != 0;
                }
                return false;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeIISApplication_PoolsApplication_Pool", Namespace="")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentsTypeIISApplication_PoolsApplication_Pool : AppAgentType {        
        private bool _iis_Application_Name_Enabled;
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("app-domain-name")]
        public string App_Domain_Name {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("iis-application-name-enabled")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Iis_Application_Name_Enabled {
            get {
                return this._iis_Application_Name_Enabled;
            }
            set {
                this._iis_Application_Name_Enabled = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeIISApplication_PoolsApplication_Pool))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeIISApplicationsApplication))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeStandalone_ApplicationsStandalone_Application))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeWindows_ServicesWindows_Service))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentWithProfilerType))]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentType", Namespace="")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppAgentType : AppAgentBaseType {
        
        private AppAgentTypeTier tierField;
        
        private AppAgentTypeNode nodeField;
        
        [System.Xml.Serialization.XmlElementAttribute("tier")]
        public AppAgentTypeTier Tier {
            get {
                return this.tierField;
            }
            set {
                this.tierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("node")]
        public AppAgentTypeNode Node {
            get {
                return this.nodeField;
            }
            set {
                this.nodeField = value;
            }
        }
    }
}
