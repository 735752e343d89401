using System;
using System.Collections.Generic;
using AlviRel.ProtoBufNet;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the controller -> ee response.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"InterceptorContextResponse")]
    internal sealed class InterceptorContextResponse : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Each ControllerConfigurationContext is written as a nested message; that type must
        /// itself be a protobuf contract for this to serialize.
        /// </summary>
        private readonly List<global::AlviRel.Agent.Conf.ControllerConfigurationContext> _contexts = new List<AlviRel.Agent.Conf.ControllerConfigurationContext>();

        [global::AlviRel.ProtoBufNet.ProtoMember(1, Name = @"contexts", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public List<global::AlviRel.Agent.Conf.ControllerConfigurationContext> contexts
        {
            get { return _contexts; }
        }

        /// <summary>
        /// Keeps fields this type does not know so they survive re-serialization.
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
