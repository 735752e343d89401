/*
 * protobuf-net message that names an interceptor context together with the process and thread ids
 * it belongs to. All three fields are optional ints with a default of 0. They are written as plain
 * varints and omitted when 0, so a receiver sees 0 for any field that was not set. Tags 1 to 3 are
 * the wire contract with the other process.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the controller -> ee request.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InterceptorContextArgs")]
    internal sealed class InterceptorContextArgs : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A negative id would take ten bytes on the wire, because TwosComplement writes the value
        /// as a plain varint with no ZigZag step.
        /// </summary>
        private int _interceptorContextId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"interceptorContextId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int interceptorContextId
        {
            get { return _interceptorContextId; }
            set { _interceptorContextId = value; }
        }

        private int _processId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int processId
        {
            get { return _processId; }
            set { _processId = value; }
        }

        private int _threadId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"threadId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int threadId
        {
            get { return _threadId; }
            set { _threadId = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        #region IExtensible Members

        /// <summary>
        /// Uses the same lazily created extension store as the other messages here, so unknown
        /// fields survive a read-write round trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
