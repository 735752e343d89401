using System;
using System.ComponentModel;
using AlviRel.ProtoBufNet;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Registers a mapping between a node id and process.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"RegisterNodeArgs")]
    internal sealed class RegisterNodeArgs : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Zero doubles as "not sent", since defaults are omitted on the wire.
        /// </summary>
        private int _processId;
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int processId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        /// <summary>
        /// A long so node ids beyond the int range still fit; encoded as a varint of up to ten
        /// bytes.
        /// </summary>
        private long _nodeId;
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name = @"nodeId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long nodeId
        {
            get { return _nodeId; }
            set { _nodeId = value; }
        }

        /// <summary>
        /// Defaults to false, so leaving it unset and sending false look the same to the receiver.
        /// </summary>
        private bool _markHistorical;
        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired = false, Name = @"markHistorical", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [DefaultValue(false)]
        public bool markHistorical
        {
            get { return _markHistorical; }
            set { _markHistorical = value; }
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
