using System;
using System.ComponentModel;
using AlviRel.ProtoBufNet;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the controller -> ee request.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"InterceptorContextArgs")]
    internal sealed class InterceptorContextArgs : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Request for interceptor contexts, scoped by context id, process and thread.
        /// </summary>
        private int _interceptorContextId;
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"interceptorContextId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int interceptorContextId
        {
            get { return _interceptorContextId; }
            set { _interceptorContextId = value; }
        }

        /// <summary>
        /// All three ids default to zero, which is also what the receiver sees when a field is not
        /// sent.
        /// </summary>
        private int _processId;
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name = @"processId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int processId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        private int _threadId;
        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired = false, Name = @"threadId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int threadId
        {
            get { return _threadId; }
            set { _threadId = value; }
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
