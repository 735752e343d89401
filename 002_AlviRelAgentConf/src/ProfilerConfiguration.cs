/*
 * Builds the profiler settings object from a parsed profiler section of the controller
 * configuration and exposes it as a protobuf contract. The main constructor first seeds the black
 * list with the built-in filters. It then copies each option only where the source marks it
 * present, so absent options keep the field initializers. Configured lists are appended to rather
 * than replaced. The parameterless constructor skips the built-in filters, so its black list
 * starts empty. Every setting travels under a fixed protobuf tag, and fields this class does not
 * declare are kept in an extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AlviRel.Agent.Conf.Types;
using ProtoBuf;

namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// Marked both for runtime serialization and as a protobuf-net contract; the contract name
    /// fixes the message name on the wire independently of the class name.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = "ProfilerConfiguration")]
    public class ProfilerConfiguration : IExtensible
    {
        #region Members

        /// <summary>
        /// Field initializers are the effective defaults, because the constructor only overwrites a
        /// field when its source option is present. Each matching DefaultValue attribute must agree
        /// with the initializer: protobuf-net skips writing a value equal to DefaultValue, and the
        /// reader then keeps its own initializer.
        /// </summary>
        private bool _call_graph_hooks = true;

        private bool _call_graph_watch_dog = true;

        /// <summary>
        /// No initializer, so it starts at the enum's zero value; the constructor changes it only
        /// for source values 0 and 1.
        /// </summary>
        private TreatVerificationExceptionMethods _treat_verification_exception_methods;

        /// <summary>
        /// Master switch, true by default; unlike most options, the constructor overwrites it
        /// unconditionally whenever a profiler section is given.
        /// </summary>
        private bool _enabled = true;

        private bool _instrument_defaultdomain;

        private bool _call_graph_override_dss;

        private bool _call_graph_override_hooks;

        private bool _legacy_instrumentation_decisions;

        /// <summary>
        /// Read-only list fields are created once per instance; the constructor appends to them
        /// instead of replacing them.
        /// </summary>
        private readonly List<ClassMatch> _classes_to_instrument = new List<ClassMatch>();

        private readonly List<StringMatch> _assembly_white_list = new List<StringMatch>();

        private readonly List<FilterConfiguration> _assembly_black_list = new List<FilterConfiguration>();

        /// <summary>
        /// Built-in black list entries, appended to every instance built by the main constructor
        /// before any configured filters. The first twelve filter on FUNCTION with the flags true,
        /// false; the last three filter on ASSEMBLY with false, true. Two entries use a type's
        /// assembly-qualified name, so their text follows that type's identity at run time. The
        /// array is static and shared by all instances, so writing into it changes the defaults for
        /// every later instance.
        /// </summary>
        public static readonly FilterConfiguration[] DefaultFilters = new FilterConfiguration[]
            {
                new FilterConfiguration(FilterConfiguration.SVCHOST_ALLOW_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH,
                                        true,
                                        false),
                new FilterConfiguration(FilterConfiguration.PRELOAD_FILTER1_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH, true,
                                        false),
                new FilterConfiguration(FilterConfiguration.PRELOAD_FILTER2_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH, true,
                                        false),
                new FilterConfiguration(typeof(AppAgentBaseTypeInterceptor).AssemblyQualifiedName, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH,
                                        true,
                                        false),
                new FilterConfiguration(FilterConfiguration.PRELOAD_FILTER3_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH, true,
                                        false),
                new FilterConfiguration(FilterConfiguration.PRELOAD_FILTER4_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH, true,
                                        false),
                new FilterConfiguration(FilterConfiguration.IIS_APPPOOL_FILTER_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH,
                                        true,
                                        false),
                new FilterConfiguration(FilterConfiguration.BREEZE_DLL_ALLOW_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH,
                                        true,
                                        false),
                new FilterConfiguration(FilterConfiguration.LYNN_WEBSITE_ALLOW_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH,
                                        true,
                                        false),
                new FilterConfiguration(FilterConfiguration.DIAGNOSTICS_BCL_ALLOW_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH,
                                        true,
                                        false),
                new FilterConfiguration(FilterConfiguration.HTTPMONITOR_ALLOW_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH,
                                        true,
                                        false),
                new FilterConfiguration(FilterConfiguration.PRELOAD_FILTER5_STARTS_WITH, FilterOnType.FUNCTION, StringMatchType.STARTS_WITH, true,
                                        false),
                new FilterConfiguration(FilterConfiguration.TYPE1_FILTER4_STARTS_WITH, FilterOnType.ASSEMBLY, StringMatchType.STARTS_WITH, false,
                                        true),
                new FilterConfiguration(typeof(NGENOption).AssemblyQualifiedName, FilterOnType.ASSEMBLY, StringMatchType.STARTS_WITH, false,
                                        true),
                new FilterConfiguration(FilterConfiguration.INSTRUMENTATION_ASSEMBLY_NAME, FilterOnType.ASSEMBLY, StringMatchType.STARTS_WITH, false,
                                        true)
            };

        /// <summary>
        /// Added only when the source sets assemblywhitelist.usedefault; otherwise the whitelist
        /// holds just the configured assemblies, or nothing at all. The first entry matches by
        /// prefix, and the other ten must match exactly.
        /// </summary>
        public static readonly StringMatch[] DefaultWhiteList = new StringMatch[]
            {
                new StringMatch(FilterConfiguration.KNOWN_ASSEMBLY_NAME_PREFIX1, StringMatchType.STARTS_WITH),
                new StringMatch(FilterConfiguration.KNOWN_ASSEMBLY_NAME_PREFIX2, StringMatchType.EQUALS),
                new StringMatch(FilterConfiguration.KNOWN_ASSEMBLY_NAME_PREFIX3, StringMatchType.EQUALS),
                new StringMatch(AgentCoreInterceptionSetup.KNOWN_ASSEMBLY_NAME_PREFIX1, StringMatchType.EQUALS),
                new StringMatch(AgentCoreInterceptionSetup.KNOWN_ASSEMBLY_NAME_PREFIX2, StringMatchType.EQUALS),
                new StringMatch(AgentCoreInterceptionSetup.KNOWN_ASSEMBLY_NAME_PREFIX3, StringMatchType.EQUALS),
                new StringMatch(AgentCoreInterceptionSetup.KNOWN_ASSEMBLY_NAME_PREFIX4, StringMatchType.EQUALS),
                new StringMatch(AgentCoreInterceptionSetup.KNOWN_ASSEMBLY_NAME_PREFIX6, StringMatchType.EQUALS),
                new StringMatch(AgentCoreInterceptionSetup.KNOWN_ASSEMBLY_NAME_PREFIX7, StringMatchType.EQUALS),
                new StringMatch(AgentCoreInterceptionSetup.KNOWN_ASSEMBLY_NAME_PREFIX9, StringMatchType.EQUALS),
                new StringMatch(AgentCoreInterceptionSetup.KNOWN_ASSEMBLY_NAME_PREFIX10, StringMatchType.EQUALS)
            };

        /// <summary>
        /// Starts at the enum's zero value; the source codes 0 to 4 map onto the five named
        /// options.
        /// </summary>
        private NGENOption _ngen_option;

        private readonly List<string> _ngen_assemblies = new List<string>();

        /// <summary>
        /// Stays null unless ELT is enabled in the source section.
        /// </summary>
        private ELTConfiguration _elt_configuration;

        /// <summary>
        /// Zero unless the source supplies a successfulexitcode node.
        /// </summary>
        private int _successful_exit_code;

        private DumpConfiguration _dump_configuration;

        private bool _call_graph_hooks_fast_release;

        private uint _event_mask;

        /// <summary>
        /// The main constructor replaces this list with the caller's list by reference, so later
        /// changes the caller makes to that list show up here too.
        /// </summary>
        private readonly List<Instrumentation> _instrumentations = new List<Instrumentation>();

        /// <summary>
        /// Copied from the constructor argument and serialized as a required field, so it is
        /// written even when zero.
        /// </summary>
        private uint _log_levels_enabled;

        private bool _rejit_enabled;

        /// <summary>
        /// 60 * 1000 = 60000; the DefaultValue on rejit_interval uses the same product and must
        /// stay equal to it.
        /// </summary>
        private uint _rejit_interval = 60*1000; // every 60s

        /// <summary>
        /// The constructor leaves this list empty; entries arrive through the getter or through
        /// deserialization.
        /// </summary>
        private readonly List<ControllerConfigurationContext> _contexts = new List<ControllerConfigurationContext>();

        /// <summary>
        /// Defaults to true, so assembly references stay on unless the source explicitly sets
        /// enabled with enabledSpecified.
        /// </summary>
        private bool _add_assembly_reference = true;

        private bool _verify_stackwalk = true;

        private bool _full_no_dependency_mode;

        #endregion

        #region Constructors

        /// <summary>
        /// The order of steps matters. The instrumentation list and log levels are stored and the
        /// default filters are added first. Configured filters then land after the defaults, and a
        /// null profiler still yields a usable configuration.
        /// </summary>
        public ProfilerConfiguration(ProfilerType profiler, List<Instrumentation> instrumentations, uint logLevelsEnabled)
        {
            _instrumentations = instrumentations;
            _log_levels_enabled = logLevelsEnabled;

            AddDefaults();

            if (profiler == null)
            {
                // if profiler (part of controller-info.cfg) is not set, it gets the default values defined above
            }
            else
            {
                // Each call-graph flag is copied only when its Specified companion is set. An
                // option left out of the source therefore keeps the initializer, so hooks and
                // watchdog stay true, rather than turning false.
                if (profiler.callgraph != null)
                {
                    if (profiler.callgraph.hooksSpecified)
                    {
                        this.call_graph_hooks = profiler.callgraph.hooks;
                    }

                    if (profiler.callgraph.watchdogSpecified)
                    {
                        this.call_graph_watch_dog = profiler.callgraph.watchdog;
                    }

                    if (profiler.callgraph.overridedssSpecified)
                    {
                        this.call_graph_override_dss = profiler.callgraph.overridedss;
                    }

                    if (profiler.callgraph.overridehooksSpecified)
                    {
                        this.call_graph_override_hooks = profiler.callgraph.overridehooks;
                    }

                    if (profiler.callgraph.hooksfastreleaseSpecified)
                    {
                        this.call_graph_hooks_fast_release = profiler.callgraph.hooksfastrelease;
                    }
                }

                // Single-flag options follow one pattern: both the node and its enabledSpecified
                // must be present before the value is used.
                if (profiler.legacyinstrumentationdecisions != null && profiler.legacyinstrumentationdecisions.enabledSpecified)
                {
                    this.legacy_instrumentation_decisions = profiler.legacyinstrumentationdecisions.enabled;
                }

                if (profiler.addassemblyreference != null && profiler.addassemblyreference.enabledSpecified)
                {
                    this.add_assembly_reference = profiler.addassemblyreference.enabled;
                }

                if (profiler.verifystackwalk != null && profiler.verifystackwalk.enabledSpecified)
                {
                    this.verify_stackwalk = profiler.verifystackwalk.enabled;
                }

                // Only 0 and 1 are recognized, and any other value leaves the setting as it was.
                // For example, value 1 selects the transparency-checks profiler flag option, while
                // value 7 changes nothing.
                if (profiler.treatverificationexceptionmethods != null && profiler.treatverificationexceptionmethods.valueSpecified)
                {
                    switch (profiler.treatverificationexceptionmethods.value)
                    {
                        case 0:
                            this.treat_verification_exception_methods = TreatVerificationExceptionMethods.DO_NOT_TREAT;
                            break;
                        case 1:
                            this.treat_verification_exception_methods =
                                TreatVerificationExceptionMethods.USE_PROFILER_FLAG_COR_PRF_DISABLE_TRANSPARENCY_CHECKS_UNDER_FULL_TRUST;
                            break;
                    }
                }

                if (profiler.instrumentdefaultdomain != null && profiler.instrumentdefaultdomain.enabledSpecified)
                {
                    this.instrument_defaultdomain = profiler.instrumentdefaultdomain.enabled;
                }

                // Entries with null or empty text are skipped. The rest are appended after the
                // fifteen default filters, so the defaults keep the first positions in the list.
                if (profiler.filters != null)
                {
                    //don't clear what we have, we only add more!
                    foreach (ProfilerTypeFilter element in profiler.filters)
                    {
                        if (string.IsNullOrEmpty(element.text))
                        {
                            continue;
                        }

                        this.assembly_black_list.Add(new FilterConfiguration(element));
                    }
                }

                if (profiler.assemblywhitelist != null)
                {
                    // Defaults are added before the configured assemblies, so with usedefault set
                    // the first eleven entries are the built-in ones.
                    if (profiler.assemblywhitelist.usedefault)
                    {
                        this.assembly_white_list.AddRange(DefaultWhiteList);
                    }

                    if (profiler.assemblywhitelist.assembly != null)
                    {
                        foreach (ProfilerTypeAssemblywhitelistAssembly assembly in profiler.assemblywhitelist.assembly)
                        {
                            if (string.IsNullOrEmpty(assembly.text))
                            {
                                continue;
                            }

                            // An entry without an explicit match type falls back to exact
                            // matching; for example, text "Foo" matches only "Foo" and not
                            // "FooBar".
                            this.assembly_white_list.Add(new StringMatch(assembly.text, assembly.filtermatchtype ?? StringMatchType.EQUALS));
                        }
                    }
                }

                // Option codes 0 to 4 map in order to DISABLED, ALL_SYSTEM_DLL, KNOWN_DLL,
                // BLACKLIST_DLL and WHITELIST_DLL. An unknown code leaves ngen_option unchanged,
                // while the assembly list below is still read.
                if (profiler.advancedperformance != null)
                {
                    switch (profiler.advancedperformance.option)
                    {
                        case 0:
                            this.ngen_option = NGENOption.DISABLED;
                            break;
                        case 1:
                            this.ngen_option = NGENOption.ALL_SYSTEM_DLL;
                            break;
                        case 2:
                            this.ngen_option = NGENOption.KNOWN_DLL;
                            break;
                        case 3:
                            this.ngen_option = NGENOption.BLACKLIST_DLL;
                            break;
                        case 4:
                            this.ngen_option = NGENOption.WHITELIST_DLL;
                            break;
                    }

                    if (profiler.advancedperformance.assembly != null)
                    {
                        foreach (ProfilerTypeAdvancedperformanceAssembly element in profiler.advancedperformance.assembly)
                        {
                            // Names that are null or empty are dropped; duplicates are kept as
                            // given.
                            if (!string.IsNullOrEmpty(element.name))
                            {
                                this.ngen_assemblies.Add(element.name);
                            }
                        }
                    }
                }

                // The ELT block is built only when elt.enabled is true. Otherwise
                // elt_configuration stays null, which matches its DefaultValue, and the rules are
                // never read.
                if (profiler.elt != null && profiler.elt.enabled == true)
                {
                    this.elt_configuration = new ELTConfiguration();
                    this.elt_configuration.use_instrumentor_triggers = profiler.elt.useinstrumentortriggers;
                    this.elt_configuration.log_path = profiler.elt.logpath;
                    this.elt_configuration.delay = profiler.elt.delay;
                    this.elt_configuration.duration = profiler.elt.duration;

                    foreach (ProfilerTypeEltRule element in profiler.elt.rules)
                    {
                        // Each optional rule attribute overrides the ELTRule default only when
                        // present, so a rule that gives only text keeps the ELTRule's own match
                        // type, operator and rule type.
                        ELTRule eltRule = new ELTRule { text = element.text };

                        FilterOnType? mt = element.matchtype;
                        if (mt != null)
                        {
                            eltRule.match_type = mt.Value;
                        }

                        StringMatchType? mo = element.matchop;
                        if (mo != null)
                        {
                            eltRule.match_op = mo.Value;
                        }

                        FilterAction? ruletype = element.ruletype;
                        if (ruletype != null)
                        {
                            eltRule.rule_type = ruletype.Value;
                        }

                        // Rules are appended in source order.
                        this.elt_configuration.rules.Add(eltRule);
                    }
                }

                // Nodes like this one have no Specified check: the mere presence of the node
                // copies its value.
                if (profiler.successfulexitcode != null)
                {
                    this.successful_exit_code = profiler.successfulexitcode.value;
                }

                if (profiler.dump != null)
                {
                    // Only the output directory is carried over. The dump object exists whenever
                    // the dump node does, even if outputdir is empty.
                    DumpConfiguration dump = new DumpConfiguration();
                    dump.output_dir = profiler.dump.outputdir;
                    this.dump_configuration = dump;
                }

                if (profiler.eventmask != null)
                {
                    this.event_mask = profiler.eventmask.value;
                }

                // Both rejit values are taken together when the node exists, so the interval
                // replaces the 60000 default even when reinstrumentation is disabled.
                if (profiler.runtimereinstrumentation != null)
                {
                    this.rejit_enabled = profiler.runtimereinstrumentation.enabled;
                    this.rejit_interval = profiler.runtimereinstrumentation.interval;
                }

                if (profiler.fullnodependencymode != null)
                {
                    this.full_no_dependency_mode = profiler.fullnodependencymode.enabled;
                }

                // Assigned last and without a Specified check, so whenever a profiler section
                // exists this reflects the section's enabled value.
                this.enabled = profiler.enabled;
            }
        }

        #endregion

        /// <summary>
        /// Called only from the main constructor, before any configured filters are added.
        /// </summary>
        private void AddDefaults()
        {
            this.assembly_black_list.AddRange(DefaultFilters);
        }

        /// <summary>
        /// Does not call AddDefaults, so an instance made this way has an empty black list until
        /// items are added or deserialized into it.
        /// </summary>
        public ProfilerConfiguration() {}

        #region P2B Members

        /// <summary>
        /// If callgraph hooking is enabled.
        /// <para>Default: true</para> 
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="call_graph_hooks", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(true)]
        public bool call_graph_hooks
        {
            get { return this._call_graph_hooks; }
            set { this._call_graph_hooks = value; }
        }

        /// <summary>
        /// If callgraph watchdog system is enabled.
        /// <para>Default: true</para>
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="call_graph_watch_dog", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(true)]
        public bool call_graph_watch_dog
        {
            get { return this._call_graph_watch_dog; }
            set { this._call_graph_watch_dog = value; }
        }

        /// <summary>
        /// How the agent interacts with methods with the coreclr anomaly whereby methods with verification exceptions
        /// have a method detail transparency flag of transparent but that hidden field just isn't visible via external
        /// methods. Values are: DO_NOT_TREAT (default), USE_PROFILER_FLAG_COR_PRF_DISABLE_TRANSPARENCY_CHECKS_UNDER_FULL_TRUST (CLR-22378/AGENT-954)
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="treat_verification_exception_methods", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(TreatVerificationExceptionMethods.DO_NOT_TREAT)]
        public TreatVerificationExceptionMethods treat_verification_exception_methods
        {
            get { return this._treat_verification_exception_methods; }
            set { this._treat_verification_exception_methods = value; }
        }

        /// <summary>
        /// If the agent is enabled at all.
        /// <para>Default: true</para>
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="enabled", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(true)]
        public bool enabled
        {
            get { return this._enabled; }
            set { this._enabled = value; }
        }

        /// <summary>
        /// If the appdomain instrumentation is enabled. Appdomain wont be instrumented.
        /// <para>Default: false</para>
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="instrument_defaultdomain", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool instrument_defaultdomain
        {
            get { return this._instrument_defaultdomain; }
            set { this._instrument_defaultdomain = value; }
        }

        /// <summary>
        /// If we wish to override that the profiler has been told about recent versions of the dss assembly.
        /// <para>Default: false</para>
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="call_graph_override_dss", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool call_graph_override_dss
        {
            get { return this._call_graph_override_dss; }
            set { this._call_graph_override_dss = value; }
        }

        /// <summary>
        /// If we wish to override that the profiler has been told about recent versions of the hooks
        /// assembly. Depending on the installation method for OC agent, OC for Ruby or OC for JAva
        /// the JIT and hooks assemblies maybe in an environment where the Profiler was not told where they are
        /// so it won't have a reference to them when starting up otherwise we shall say the Profiler was 
        /// incompatible with the hooks.
        /// <para>Default: false</para>
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="call_graph_override_hooks", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool call_graph_override_hooks
        {
            get { return this._call_graph_override_hooks; }
            set { this._call_graph_override_hooks = value; }
        }

        /// <summary>
        /// If we wish to use the legacy logic regarding instrumentation decisions
        /// or use the new stricter logic.
        /// <para>Default: false</para>
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="legacy_instrumentation_decisions", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool legacy_instrumentation_decisions
        {
            get { return this._legacy_instrumentation_decisions; }
            set { this._legacy_instrumentation_decisions = value; }
        }

        /// <summary>
        /// Marked Obsolete and left empty by the constructor, yet still serialized under tag 9.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name="classes_to_instrument", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [Obsolete]
        public List<ClassMatch> classes_to_instrument
        {
          get { return this._classes_to_instrument; }
        }

        /// <summary>
        /// Get-only, so protobuf-net adds deserialized items to the existing list; callers change
        /// it through this getter rather than replacing it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name="assembly_white_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<StringMatch> assembly_white_list
        {
          get { return this._assembly_white_list; }
        }

        /// <summary>
        /// When built by the main constructor, holds the fifteen default filters followed by the
        /// configured ones.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, Name="assembly_black_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<FilterConfiguration> assembly_black_list
        {
            get { return this._assembly_black_list; }
        }

        /// <summary>
        /// The DefaultValue is DISABLED, so that option is not written; other options are encoded
        /// as their numeric enum value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name="ngen_option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(NGENOption.DISABLED)]
        public NGENOption ngen_option
        {
            get { return this._ngen_option; }
            set { this._ngen_option = value; }
        }

        [global::ProtoBuf.ProtoMember(13, Name="ngen_assemblies", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> ngen_assemblies
        {
          get { return this._ngen_assemblies; }
        }

        /// <summary>
        /// Null is the default, so a configuration without ELT writes nothing for tag 14.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name="elt_configuration", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public ELTConfiguration elt_configuration
        {
            get { return this._elt_configuration; }
            set { this._elt_configuration = value; }
        }

        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name="successful_exit_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int successful_exit_code
        {
            get { return this._successful_exit_code; }
            set { this._successful_exit_code = value; }
        }

        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name="dump_configuration", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public DumpConfiguration dump_configuration
        {
            get { return this._dump_configuration; }
            set { this._dump_configuration = value; }
        }

        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name="call_graph_hooks_fast_release", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool call_graph_hooks_fast_release
        {
            get { return this._call_graph_hooks_fast_release; }
            set { this._call_graph_hooks_fast_release = value; }
        }

        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name="event_mask", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((uint)0L)]
        public uint event_mask
        {
            get { return this._event_mask; }
            set { this._event_mask = value; }
        }

        [global::ProtoBuf.ProtoMember(19, Name="instrumentations", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Instrumentation> instrumentations 
        {
            get { return this._instrumentations; }
        }

        /// <summary>
        /// IsRequired = true makes protobuf-net write this field even when it is zero, unlike the
        /// optional fields that skip a value equal to their DefaultValue.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name="log_levels_enabled", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint log_levels_enabled 
        {
            get { return this._log_levels_enabled; }
            set { this._log_levels_enabled = value; }
        }

        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name="rejit_enabled", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool rejit_enabled 
        {
            get { return this._rejit_enabled; }
            set { this._rejit_enabled = value; }
        }

        /// <summary>
        /// This default must equal the 60000 field initializer. Otherwise an unchanged interval
        /// would be written needlessly, or a value equal to this attribute would be dropped and
        /// read back as 60000.
        /// </summary>
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name="rejit_interval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((uint)(1000 * 60))]
        public uint rejit_interval 
        {
            get { return this._rejit_interval; }
            set { this._rejit_interval = value; }
        }

        [global::ProtoBuf.ProtoMember(23, Name="contexts", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ControllerConfigurationContext> contexts
        {
          get { return this._contexts; }
        }

        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name="add_assembly_reference", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(true)]
        public bool add_assembly_reference
        {
            get { return this._add_assembly_reference; }
            set { this._add_assembly_reference = value; }
        }

        /// <summary>
        /// Defaults to true in both the initializer and the attribute, so a false value is the one
        /// that gets written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name="verify_stackwalk", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(true)]
        public bool verify_stackwalk { 
            get { return this._verify_stackwalk; }
            set { this._verify_stackwalk = value; }
        }

       /// <summary>
       /// Tags are the wire identity of each field. This one is 27, and tag numbers must not
       /// change, or earlier serialized data is read into the wrong members.
       /// </summary>
       [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name="full_no_dependency_mode", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool full_no_dependency_mode {
            get { return this._full_no_dependency_mode; }
            set { this._full_no_dependency_mode = value; }
        }

        /// <summary>
        /// Holds fields of the message that this class does not declare. It is created lazily when
        /// createIfMissing is true, so those fields survive a read-and-write round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
        #endregion
    }
}
