/*
 * protobuf-net message that holds just a process id under tag 1, with the shared lazily created
 * extension store for unrecognised fields.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RegisterProfilerShutdownArgs")]
    internal sealed class RegisterProfilerShutdownArgs : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The default of 0 is not sent, so a receiver cannot tell a process id of 0 from one that
        /// was never set.
        /// </summary>
        private int _processId;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int processId
        {
            get { return _processId; }
            set { _processId = value; }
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
