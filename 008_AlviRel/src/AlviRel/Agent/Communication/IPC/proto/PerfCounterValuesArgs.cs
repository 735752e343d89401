/*
 * protobuf-net message that carries a list of PerfCounterMetricDefinition entries under tag 1,
 * each encoded as a nested message by that class's own contract.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PerfCounterValuesArgs")]
    internal sealed class PerfCounterValuesArgs : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Created once and readonly, so it is never null, and the deserializer appends to it. The
        /// same-pid rule stated below is not checked here, so callers building the list must keep
        /// it.
        /// </summary>
        private readonly List<PerfCounterMetricDefinition> _definitions = new List<PerfCounterMetricDefinition>();

        /// <summary>
        /// The perf counter definitions. These must all be for the same Windows pid.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"definitions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PerfCounterMetricDefinition> definitions
        {
            get { return _definitions; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        #region IExtensible Members

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
