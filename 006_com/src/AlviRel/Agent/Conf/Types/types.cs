namespace AlviRel.Agent.Conf.Types {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("MachineAgentTypeNamedpipe_Overlapped", Namespace="", AnonymousType=true)]
    public class MachineAgentTypeNamedpipe_Overlapped {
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsType", Namespace="")]
    public class AppAgentsType {
        [System.Xml.Serialization.XmlElementAttribute("activities")]
        public AppAgentsTypeActivities Activities {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("profiler")]
        public ProfilerType Profiler {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("IIS")]
        public AppAgentsTypeIIS IIS {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("standalone-applications")]
        public AppAgentsTypeStandalone_Applications Standalone_Applications {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("windows-services")]
        public AppAgentsTypeWindows_Services Windows_Services {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        private bool _enabled = true;

        [System.Xml.Serialization.XmlIgnore]
        private bool _azure_Use_Local_Data = true;

        [System.Xml.Serialization.XmlIgnore]
        private int _log_Pull_Timeout = 60000;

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

        [System.Xml.Serialization.XmlAttributeAttribute("azure-use-local-data")]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Azure_Use_Local_Data {
            get {
                return this._azure_Use_Local_Data;
            }
            set {
                this._azure_Use_Local_Data = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("azure")]
        public bool Azure {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AzureSpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("azure-role-name")]
        public string Azure_Role_Name {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("azure-role-instance-id")]
        public string Azure_Role_Instance_Id {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("append-process-index")]
        public string Append_Process_Index {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("log-pull-timeout")]
        [System.ComponentModel.DefaultValueAttribute(60000)]
        public int Log_Pull_Timeout {
            get {
                return this._log_Pull_Timeout;
            }
            set {
                this._log_Pull_Timeout = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("AppAgentsTypeActivities", Namespace="", AnonymousType=true)]
    public class AppAgentsTypeActivities {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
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
                return Any != null && Any.Count > 0;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppAgentsTypeIISProfilersProfiler))]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerType", Namespace="")]
    public class ProfilerType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeFiltersFilter> _filters;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentation> _agent_Bootstrap_Instrumentations;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _enabled = true;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _system_Hooks_Enabled = true;

        [System.Xml.Serialization.XmlElementAttribute("callgraph")]
        public ProfilerTypeCallgraph Callgraph {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("treat-verification-exception-methods")]
        public ProfilerTypeTreat_Verification_Exception_Methods Treat_Verification_Exception_Methods {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("poco-instrumentations-limit")]
        public ProfilerTypePoco_Instrumentations_Limit Poco_Instrumentations_Limit {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("instrument-defaultdomain")]
        public ProfilerTypeInstrument_Defaultdomain Instrument_Defaultdomain {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("legacy-instrumentation-decisions")]
        public ProfilerTypeLegacy_Instrumentation_Decisions Legacy_Instrumentation_Decisions {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("add-assembly-reference")]
        public ProfilerTypeAdd_Assembly_Reference Add_Assembly_Reference {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("full-no-dependency-mode")]
        public ProfilerTypeFull_No_Dependency_Mode Full_No_Dependency_Mode {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("verify-stackwalk")]
        public ProfilerTypeVerify_Stackwalk Verify_Stackwalk {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("filter")]
        [System.Xml.Serialization.XmlArrayAttribute("filters")]
        public System.Collections.Generic.List<ProfilerTypeFiltersFilter> Filters {
            get {
                return this._filters;
            }
            set {
                this._filters = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FiltersSpecified {
            get {
                return Filters != null && Filters.Count > 0;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("assembly-white-list")]
        public ProfilerTypeAssembly_White_List Assembly_White_List {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("advanced-performance")]
        public ProfilerTypeAdvanced_Performance Advanced_Performance {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("elt")]
        public ProfilerTypeElt Elt {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("successful-exit-code")]
        public ProfilerTypeSuccessful_Exit_Code Successful_Exit_Code {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("disabled-features")]
        public DisabledFeaturesType Disabled_Features {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("event-mask")]
        public ProfilerTypeEvent_Mask Event_Mask {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("event-mask-overrides")]
        public ProfilerTypeEvent_Mask_Overrides Event_Mask_Overrides {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("standalone-agent")]
        public ProfilerTypeStandalone_Agent Standalone_Agent {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("runtime-reinstrumentation")]
        public ProfilerTypeRuntime_Reinstrumentation Runtime_Reinstrumentation {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("instrumentation-launchcondition")]
        public ProfilerTypeInstrumentation_Launchcondition Instrumentation_Launchcondition {
            get;
            set;
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("instrumentation")]
        [System.Xml.Serialization.XmlArrayAttribute("agent-bootstrap-instrumentations")]
        public System.Collections.Generic.List<ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentation> Agent_Bootstrap_Instrumentations {
            get {
                return this._agent_Bootstrap_Instrumentations;
            }
            set {
                this._agent_Bootstrap_Instrumentations = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Agent_Bootstrap_InstrumentationsSpecified {
            get {
                return Agent_Bootstrap_Instrumentations != null && Agent_Bootstrap_Instrumentations.Count > 0;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("inject-fields")]
        public ProfilerTypeInject_Fields Inject_Fields {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("validate_il")]
        public ProfilerTypeValidate_Il Validate_Il {
            get;
            set;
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

        [System.Xml.Serialization.XmlAttributeAttribute("system-hooks-enabled")]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool System_Hooks_Enabled {
            get {
                return this._system_Hooks_Enabled;
            }
            set {
                this._system_Hooks_Enabled = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeCallgraph", Namespace="", AnonymousType=true)]
    public class ProfilerTypeCallgraph {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeCallgraphModule_BlacklistsModule> _module_Blacklists;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("module")]
        [System.Xml.Serialization.XmlArrayAttribute("module-blacklists")]
        public System.Collections.Generic.List<ProfilerTypeCallgraphModule_BlacklistsModule> Module_Blacklists {
            get {
                return this._module_Blacklists;
            }
            set {
                this._module_Blacklists = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Module_BlacklistsSpecified {
            get {
                return Module_Blacklists != null && Module_Blacklists.Count > 0;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("hooks")]
        public bool Hooks {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HooksSpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("watchdog")]
        public bool Watchdog {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WatchdogSpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("overridedss")]
        public bool Overridedss {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverridedssSpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("overridehooks")]
        public bool Overridehooks {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverridehooksSpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("seeddss")]
        public bool Seeddss {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeeddssSpecified {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeCallgraphModule_Blacklists", Namespace="", AnonymousType=true)]
    public class ProfilerTypeCallgraphModule_Blacklists {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeCallgraphModule_BlacklistsModule> _module;

        [System.Xml.Serialization.XmlElementAttribute("module")]
        public System.Collections.Generic.List<ProfilerTypeCallgraphModule_BlacklistsModule> Module {
            get {
                return this._module;
            }
            set {
                this._module = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeCallgraphModule_BlacklistsModule", Namespace="", AnonymousType=true)]
    public class ProfilerTypeCallgraphModule_BlacklistsModule {
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeTreat_Verification_Exception_Methods", Namespace="", AnonymousType=true)]
    public class ProfilerTypeTreat_Verification_Exception_Methods {
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public int Value {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueSpecified {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypePoco_Instrumentations_Limit", Namespace="", AnonymousType=true)]
    public class ProfilerTypePoco_Instrumentations_Limit {
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public int Value {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeInstrument_Defaultdomain", Namespace="", AnonymousType=true)]
    public class ProfilerTypeInstrument_Defaultdomain {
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeLegacy_Instrumentation_Decisions", Namespace="", AnonymousType=true)]
    public class ProfilerTypeLegacy_Instrumentation_Decisions {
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAdd_Assembly_Reference", Namespace="", AnonymousType=true)]
    public class ProfilerTypeAdd_Assembly_Reference {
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeFull_No_Dependency_Mode", Namespace="", AnonymousType=true)]
    public class ProfilerTypeFull_No_Dependency_Mode {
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeVerify_Stackwalk", Namespace="", AnonymousType=true)]
    public class ProfilerTypeVerify_Stackwalk {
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeFilters", Namespace="", AnonymousType=true)]
    public class ProfilerTypeFilters {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeFiltersFilter> _filter;
        
        [System.Xml.Serialization.XmlElementAttribute("filter")]
        public System.Collections.Generic.List<ProfilerTypeFiltersFilter> Filter {
            get {
                return this._filter;
            }
            set {
                this._filter = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilterSpecified {
            get {
                return Filter != null && Filter.Count > 0;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeFiltersFilter", Namespace="", AnonymousType=true)]
    public class ProfilerTypeFiltersFilter {
        [System.Xml.Serialization.XmlAttributeAttribute("text")]
        public string Text {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("filter-on-type")]
        public string Filter_On_Type {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("filter-match-type")]
        public string Filter_Match_Type {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("include-function-if-rule-applies")]
        public bool Include_Function_If_Rule_Applies {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Include_Function_If_Rule_AppliesSpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("explicit")]
        public bool Explicit {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExplicitSpecified {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAssembly_White_List", Namespace="", AnonymousType=true)]
    public class ProfilerTypeAssembly_White_List {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeAssembly_White_ListAssembly> _assembly;

        [System.Xml.Serialization.XmlElementAttribute("assembly")]
        public System.Collections.Generic.List<ProfilerTypeAssembly_White_ListAssembly> Assembly {
            get {
                return this._assembly;
            }
            set {
                this._assembly = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssemblySpecified {
            get {
                return Assembly != null && Assembly.Count > 0;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _use_Default = true;

        [System.Xml.Serialization.XmlAttributeAttribute("use-default")]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Use_Default {
            get {
                return this._use_Default;
            }
            set {
                this._use_Default = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAssembly_White_ListAssembly", Namespace="", AnonymousType=true)]
    public class ProfilerTypeAssembly_White_ListAssembly {
        [System.Xml.Serialization.XmlAttributeAttribute("text")]
        public string Text {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("filter-match-type")]
        public string Filter_Match_Type {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAdvanced_Performance", Namespace="", AnonymousType=true)]
    public class ProfilerTypeAdvanced_Performance {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeAdvanced_PerformanceAssembly> _assembly;

        [System.Xml.Serialization.XmlElementAttribute("assembly")]
        public System.Collections.Generic.List<ProfilerTypeAdvanced_PerformanceAssembly> Assembly {
            get {
                return this._assembly;
            }
            set {
                this._assembly = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssemblySpecified {
            get {
                return Assembly != null && Assembly.Count > 0;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("option")]
        public int Option {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAdvanced_PerformanceAssembly", Namespace="", AnonymousType=true)]
    public class ProfilerTypeAdvanced_PerformanceAssembly {
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeElt", Namespace="", AnonymousType=true)]
    public class ProfilerTypeElt {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeEltRulesRule> _rules;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _enabled = true;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool _use_Instrumentor_Triggers;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private int _delay;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private int _duration;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("rule")]
        [System.Xml.Serialization.XmlArrayAttribute("rules")]
        public System.Collections.Generic.List<ProfilerTypeEltRulesRule> Rules {
            get {
                return this._rules;
            }
            set {
                this._rules = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RulesSpecified {
            get {
                return Rules != null && Rules.Count > 0;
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

        [System.Xml.Serialization.XmlAttributeAttribute("log-path")]
        public string Log_Path {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("use-instrumentor-triggers")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Use_Instrumentor_Triggers {
            get {
                return this._use_Instrumentor_Triggers;
            }
            set {
                this._use_Instrumentor_Triggers = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("delay")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int Delay {
            get {
                return this._delay;
            }
            set {
                this._delay = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("duration")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int Duration {
            get {
                return this._duration;
            }
            set {
                this._duration = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeEltRules", Namespace="", AnonymousType=true)]
    public class ProfilerTypeEltRules {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.Generic.List<ProfilerTypeEltRulesRule> _rule;
        
        [System.Xml.Serialization.XmlElementAttribute("rule")]
        public System.Collections.Generic.List<ProfilerTypeEltRulesRule> Rule {
            get {
                return this._rule;
            }
            set {
                this._rule = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RuleSpecified {
            get {
                return Rule != null && Rule.Count > 0;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeEltRulesRule", Namespace="", AnonymousType=true)]
    public class ProfilerTypeEltRulesRule {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private string _match_Op = "equals";

        [System.Xml.Serialization.XmlAttributeAttribute("match-type")]
        public string Match_Type {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("match-op")]
        [System.ComponentModel.DefaultValueAttribute("equals")]
        public string Match_Op {
            get {
                return this._match_Op;
            }
            set {
                this._match_Op = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("rule-type")]
        public string Rule_Type {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("text")]
        public string Text {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeSuccessful_Exit_Code", Namespace="", AnonymousType=true)]
    public class ProfilerTypeSuccessful_Exit_Code {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private int _value;

        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int Value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
    }
}
