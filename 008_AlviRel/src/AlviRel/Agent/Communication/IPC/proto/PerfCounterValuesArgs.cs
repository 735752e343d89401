using System;
using System.Collections.Generic;
using AlviRel.ProtoBufNet;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Request listing the perf counter definitions whose values are wanted.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"PerfCounterValuesArgs")]
    internal sealed class PerfCounterValuesArgs : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Filled by the deserializer; an empty list is sent as no field at all.
        /// </summary>
        private readonly List<PerfCounterMetricDefinition> _definitions = new List<PerfCounterMetricDefinition>();

        /// <summary>
        /// The perf counter definitions. These must all be for the same Windows pid.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(1, Name = @"definitions", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public List<PerfCounterMetricDefinition> definitions
        {
            get { return _definitions; }
        }

        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        #region IExtensible Members

        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
