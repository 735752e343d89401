/*
 * Builds the machine agent's configuration message for protobuf-net from a parsed
 * Types.MachineAgentType and a controller configuration. The converting constructor walks the
 * source section by section. It copies a value only when its section exists and, for most scalars,
 * when its Specified flag is set, so anything absent keeps its field default. Instrumentor names
 * are gathered into two dictionaries that are not protobuf members. The crash-reporting, snapshot
 * and process-monitor sub-configurations are always created, and the parameterless constructor
 * resets every field to the same defaults for the serializer.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AlviRel.Agent.Conf
{
    [Serializable, ProtoContract(Name = "MachineAgentConfiguration")]
    public class MachineAgentConfiguration : IExtensible
    {
        /// <summary>
        /// Keyed by instrumentor name. These dictionaries are filled only by the converting
        /// constructor and are not part of the serialized message, unlike instrumentor_status,
        /// which that constructor leaves empty.
        /// </summary>
        public Dictionary<string, bool> InstrumentorStatus { get { return _instrumentorStatus; } }
        public Dictionary<string, string> InstrumentorArgs { get { return _instrumentorArgs; } }

        private readonly Dictionary<string, bool> _instrumentorStatus = new Dictionary<string, bool>();
        private readonly Dictionary<string, string> _instrumentorArgs = new Dictionary<string, string>();

        /// <summary>
        /// machineAgent must not be null; controller is stored as given, including null.
        /// </summary>
        public MachineAgentConfiguration(ControllerConfiguration controller, Types.MachineAgentType machineAgent)
        {
            this.controller_configuration = controller;
            if (machineAgent.tier != null)
            {
                // Without a tier section, tier_name stays "Machine Agent".
                this.tier_name = machineAgent.tier.name;
            }
            this.node_name = (machineAgent.node != null) ? machineAgent.node.name : ProcessInformation.NULL_STRING;  // Prevent a random node name from being set
            if (machineAgent.instrumentation != null)
            {
                // Each instrumentor adds one status entry, plus one args entry if it has args, so
                // InstrumentorArgs can hold fewer keys than InstrumentorStatus. For example, X
                // (enabled, args "a") and Y (disabled, no args) give status {X:true, Y:false} and
                // args {X:"a"}.
                foreach (Types.MachineAgentTypeInstrumentor instrumentor in machineAgent.instrumentation)
                {
                    // Dictionary.Add throws ArgumentException on a repeated name and
                    // ArgumentNullException on a null one, which aborts construction, so
                    // instrumentor names must be unique and non-null.
                    _instrumentorStatus.Add(instrumentor.name, instrumentor.enabled);
                    if (instrumentor.args != null)
                        _instrumentorArgs.Add(instrumentor.name, instrumentor.args);
                }
            }
            if (machineAgent.perfcounters != null)
            {
                // Each perf counter setting is copied only if specified. For example, a section
                // holding only enabled=false leaves the cache timeout at 1 and the update interval
                // at 60.
                if (machineAgent.perfcounters.cachetimeoutinsecsSpecified)
                {
                    this.perf_counters_cache_timeout = machineAgent.perfcounters.cachetimeoutinsecs;
                }
                if (machineAgent.perfcounters.updateintervalinsecsSpecified)
                {
                    this.perf_counters_update_interval = machineAgent.perfcounters.updateintervalinsecs;
                }
                if (machineAgent.perfcounters.enabledSpecified)
                {
                    this.perf_counters_enabled = machineAgent.perfcounters.enabled;
                }
                if (machineAgent.perfcounters.perfcounter != null)
                {
                    // Counters are appended in source order, one PerfCounterConfiguration per
                    // entry, to the list created by the field initializer.
                    for (int perfCntrIdx = 0; perfCntrIdx < machineAgent.perfcounters.perfcounter.Length; perfCntrIdx++)
                    {
                        this.perf_counters.Add(new PerfCounterConfiguration(machineAgent.perfcounters.perfcounter[perfCntrIdx]));
                    }
                }
            }
            if (machineAgent.assemblyblacklist != null)
            {
                // Copied without a Specified check, so a present assemblyblacklist section always
                // replaces the default 0 with whatever value it carries.
                this.blacklist_after_loads = machineAgent.assemblyblacklist.blacklistafterloads;
            }
            if (machineAgent.historicalnodes != null)
            {
                if (machineAgent.historicalnodes.updateintervalinsecsSpecified)
                {
                    this.historical_node_updater_interval = machineAgent.historicalnodes.updateintervalinsecs;
                }
            }
            // Created even when the source has no crash reporting section, so this field is never
            // null after this constructor. enabled is taken over only when the section is present.
            this.clrcrash_reporting_configuration = new ClrCrashReportingConfiguration();
            if (machineAgent.clrcrashreporting != null)
            {
                this.clrcrash_reporting_configuration.enabled = machineAgent.clrcrashreporting.enabled;
            }
            // machinesnapshot is passed through as is, possibly null, and the snapshot constructor
            // decides what a missing section means.
            snapshot_configuration = new MachineSnapshotConfiguration(machineAgent.machinesnapshot);
            // Like crash reporting, this is created unconditionally, and report_all_iis_processes
            // is set only from a present processmonitor section.
            this.process_monitor_configuration = new ProcessMonitorConfiguration();
            if (machineAgent.processmonitor != null)
            {
                this.process_monitor_configuration.report_all_iis_processes = machineAgent.processmonitor.reportalliisprocesses;
            }
            if (machineAgent.metrics != null)
            {
                // Without a metrics section or a specified maxmetrics, max_metrics stays 200.
                if (machineAgent.metrics.maxmetricsSpecified)
                {
                    this.max_metrics = machineAgent.metrics.maxmetrics;
                }
            }
        }

        /// <summary>
        /// Repeats the field initializers; protobuf-net calls it before reading, so unread fields
        /// take these defaults, which agree with the DefaultValue attributes. The controller and
        /// the three sub-configurations stay null here, unlike after the converting constructor.
        /// </summary>
        public MachineAgentConfiguration()
        {
            this._instrumentorStatus = new Dictionary<string, bool>();
            this._instrumentorArgs = new Dictionary<string, string>();
            this._tier_name = "Machine Agent";  // Default value if not set
            this._node_name = "";
            this._instrumentor_status = new List<StringBoolPair>();
            this._perf_counters_cache_timeout = 1;
            this._perf_counters_update_interval = 60;
            this._perf_counters = new List<PerfCounterConfiguration>();
            this._historical_node_updater_interval = 300;
            this._max_metrics = 200;
            this._perf_counters_enabled = true;
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "controller_configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ControllerConfiguration controller_configuration
        {
            get { return _controller_configuration; }
            set { _controller_configuration = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "tier_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("Machine Agent")]
        public string tier_name
        {
            get { return _tier_name; }
            set { _tier_name = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "node_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string node_name
        {
            get { return _node_name; }
            set { _node_name = value; }
        }

        /// <summary>
        /// Has only a getter; protobuf-net adds to the existing instance when reading.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = "instrumentor_status", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<StringBoolPair> instrumentor_status
        {
            get { return _instrumentor_status; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "perf_counters_cache_timeout", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int perf_counters_cache_timeout
        {
            get { return _perf_counters_cache_timeout; }
            set { _perf_counters_cache_timeout = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = "perf_counters_update_interval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(60)]
        public int perf_counters_update_interval
        {
            get { return _perf_counters_update_interval; }
            set { _perf_counters_update_interval = value; }
        }

        [global::ProtoBuf.ProtoMember(7, Name = "perf_counters", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PerfCounterConfiguration> perf_counters
        {
            get { return _perf_counters; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = "blacklist_after_loads", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        public int blacklist_after_loads
        {
            get { return _blacklist_after_loads; }
            set { _blacklist_after_loads = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "historical_node_updater_interval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(300)]
        public int historical_node_updater_interval
        {
            get { return _historical_node_updater_interval; }
            set { _historical_node_updater_interval = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "snapshot_configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MachineSnapshotConfiguration snapshot_configuration
        {
            get { return _snapshot_configuration; }
            set { _snapshot_configuration = value; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = "clrcrash_reporting_configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ClrCrashReportingConfiguration clrcrash_reporting_configuration
        {
            get { return _clrcrash_reporting_configuration; }
            set { _clrcrash_reporting_configuration = value; }
        }

        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = "process_monitor_configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProcessMonitorConfiguration process_monitor_configuration
        {
            get { return _process_monitor_configuration; }
            set { _process_monitor_configuration = value; }
        }

        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = "max_metrics", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(200)]
        public int max_metrics
        {
            get { return _max_metrics; }
            set { _max_metrics = value; }
        }

        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = "perf_counters_enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool perf_counters_enabled
        {
            get { return _perf_counters_enabled; }
            set { _perf_counters_enabled = value; }
        }

        /// <summary>
        /// Gives protobuf-net storage for unrecognised fields, so they are kept across a read and
        /// write.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// This and the three sub-configuration fields have no initializer, so they are null until
        /// set by the converting constructor or by the serializer.
        /// </summary>
        private ControllerConfiguration _controller_configuration;
        private string _tier_name = "Machine Agent"; // Default value if not set
        private string _node_name = "";
        private readonly List<StringBoolPair> _instrumentor_status = new List<StringBoolPair>();
        private int _perf_counters_cache_timeout = 1;
        private int _perf_counters_update_interval = 60;
        private readonly List<PerfCounterConfiguration> _perf_counters = new List<PerfCounterConfiguration>();
        private int _blacklist_after_loads = 0;
        private int _historical_node_updater_interval = 300;
        private MachineSnapshotConfiguration _snapshot_configuration;
        private ClrCrashReportingConfiguration _clrcrash_reporting_configuration;
        private ProcessMonitorConfiguration _process_monitor_configuration;
        private int _max_metrics = 200;
        private bool _perf_counters_enabled = true;
        private IExtension extensionObject;
    }
}
