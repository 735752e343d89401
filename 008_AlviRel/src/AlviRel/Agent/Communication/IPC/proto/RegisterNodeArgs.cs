/*
 * protobuf-net message that pairs a process id with a 64-bit node id and a markHistorical flag.
 * Each field is optional, and 0, 0 and false are the defaults and are omitted, so a message with
 * only the process id set carries just tag 1.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Registers a mapping between a node id and process.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RegisterNodeArgs")]
    internal sealed class RegisterNodeArgs : global::ProtoBuf.IExtensible
    {
        private int _processId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int processId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        /// <summary>
        /// A long written as a plain varint. Values up to 127 take one byte after the tag, while
        /// any negative value takes ten.
        /// </summary>
        private long _nodeId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"nodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long nodeId
        {
            get { return _nodeId; }
            set { _nodeId = value; }
        }

        /// <summary>
        /// Only a true value is written, since false matches the default.
        /// </summary>
        private bool _markHistorical;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"markHistorical", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        public bool markHistorical
        {
            get { return _markHistorical; }
            set { _markHistorical = value; }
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
