/*
 * protobuf-net reply with a single unsigned field, enabled, under tag 1.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the controller -> ee response.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SendDiagnosticResponse")]
    internal sealed class SendDiagnosticResponse : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A uint rather than a bool, so any nonzero value can be carried. It is written as a
        /// varint, and 0, the default, is left out, so an empty reply reads as 0.
        /// </summary>
        private uint _enabled;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"enabled", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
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
