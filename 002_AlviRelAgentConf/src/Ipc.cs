/*
 * Carries inter-process communication timeouts as a protobuf-net message, filled from the ipc
 * section of a parsed Types.AppAgentBaseType. Every value starts at its field initializer, which
 * matches its DefaultValue attribute. The converting constructor overwrites only the values whose
 * Specified flag is set, so a missing section or a missing entry keeps the default.
 */
using System;
using ProtoBuf;

namespace AlviRel.Agent.Conf
{
    [Serializable, global::ProtoBuf.ProtoContract(Name="Ipc")]
    public class Ipc : IExtensible
	{
        /// <summary>
        /// appAgent itself must not be null; only its ipc section may be missing.
        /// </summary>
        public Ipc(Types.AppAgentBaseType appAgent)
        {
            // With no ipc section, every timeout keeps its initializer value, exactly as after the
            // parameterless constructor.
            if (appAgent.ipc == null) { return; }
            // The Specified flags separate an omitted value from one explicitly set to zero, so
            // only values present in the source replace the defaults.
            if (appAgent.ipc.connecttimeoutSpecified) { this.connect_timeout = appAgent.ipc.connecttimeout; }
            if (appAgent.ipc.responsetimeoutdefaultSpecified) { this.response_timeout_default = appAgent.ipc.responsetimeoutdefault; }
            if (appAgent.ipc.responsetimeoutperformancecountersSpecified) { this.response_timeout_performance_counters = appAgent.ipc.responsetimeoutperformancecounters; }
            if (appAgent.ipc.responsetimeoutinstancecountsSpecified) { this.response_timeout_instance_counts = appAgent.ipc.responsetimeoutinstancecounts; }
            if (appAgent.ipc.responsetimeoutlogpullSpecified) { this.response_timeout_log_pull = appAgent.ipc.responsetimeoutlogpull; }
        }

        public Ipc()
        {
        }

        /// <summary>
        /// Unsigned, unlike the other timeouts, but encoded as a two's-complement varint like them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "connect_timeout", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(10000u)]
        public uint connect_timeout
        {
            get { return _connect_timeout; }
            set { _connect_timeout = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "response_timeout_default", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(10000)]
        public int response_timeout_default
        {
            get { return _response_timeout_default; }
            set { _response_timeout_default = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "response_timeout_performance_counters", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(10000)]
        public int response_timeout_performance_counters
        {
            get { return _response_timeout_performance_counters; }
            set { _response_timeout_performance_counters = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "response_timeout_instance_counts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int response_timeout_instance_counts
        {
            get { return _response_timeout_instance_counts; }
            set { _response_timeout_instance_counts = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "response_timeout_log_pull", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(60000)]
        public int response_timeout_log_pull
        {
            get { return _response_timeout_log_pull; }
            set { _response_timeout_log_pull = value; }
        }

        /// <summary>
        /// Gives protobuf-net storage for unrecognised fields, so they survive a round trip.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Keep each initializer equal to the DefaultValue above it. protobuf-net omits a value
        /// equal to its declared default when writing, so a reader restores it correctly only if
        /// the initializer agrees.
        /// </summary>
        private uint _connect_timeout = 10000u;
        private int _response_timeout_default = 10000;
        private int _response_timeout_performance_counters = 10000;
        /// <summary>
        /// Defaults to -1 rather than 10000, so it is written to the wire only when it differs from
        /// -1.
        /// </summary>
        private int _response_timeout_instance_counts = -1;
        private int _response_timeout_log_pull = 60000;
        private IExtension extensionObject;
	}
}
