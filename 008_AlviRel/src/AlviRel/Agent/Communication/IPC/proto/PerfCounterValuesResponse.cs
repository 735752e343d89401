using System;
using System.ComponentModel;
using AlviRel.ProtoBufNet;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the controller -> ee response.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"PerfCounterValuesResponse")]
    internal sealed class PerfCounterValuesResponse : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Defaults to null, not an empty array, so a response with no values field yields null and
        /// callers must check before reading.
        /// </summary>
        private byte[] _values = default(byte[]);
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"values", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [DefaultValue(default(byte[]))]
        public byte[] values
        {
            get { return _values; }
            set { _values = value; }
        }

        /// <summary>
        /// Preserves unknown fields across a round trip.
        /// </summary>
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        #region IExtensible Members

        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
