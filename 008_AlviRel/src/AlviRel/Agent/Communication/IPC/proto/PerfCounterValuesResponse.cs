/*
 * protobuf-net message that returns a single byte array under tag 1; this class does not interpret
 * its contents.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the controller -> ee response.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PerfCounterValuesResponse")]
    internal sealed class PerfCounterValuesResponse : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Defaults to null rather than an empty array. A null value is not written, so a reader
        /// that gets no tag 1 leaves this null and must check before using it.
        /// </summary>
        private byte[] _values = default(byte[]);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"values", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(default(byte[]))]
        public byte[] values
        {
            get { return _values; }
            set { _values = value; }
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
