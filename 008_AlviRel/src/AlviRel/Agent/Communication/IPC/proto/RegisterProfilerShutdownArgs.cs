using System;
using System.ComponentModel;
using AlviRel.ProtoBufNet;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Request announcing shutdown for one process.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"RegisterProfilerShutdownArgs")]
    internal sealed class RegisterProfilerShutdownArgs : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Zero is both the default and what an omitted field decodes to, so it cannot be told
        /// apart from a missing id.
        /// </summary>
        private int _processId;

        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int processId
        {
            get { return _processId; }
            set { _processId = value; }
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
