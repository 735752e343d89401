using System;
using System.ComponentModel;
using AlviRel.ProtoBufNet;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the controller -> ee response.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"SendDiagnosticResponse")]
    internal sealed class SendDiagnosticResponse : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// A uint rather than a bool, so zero means off and any nonzero value is accepted; zero is
        /// also what an empty message decodes to.
        /// </summary>
        private uint _enabled;
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"enabled", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
        [DefaultValue(default(uint))]
        public uint enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Keeps unrecognized fields so they are not lost when this message is passed on.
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
