/*
 * protobuf-net message that returns a list of ControllerConfigurationContext entries under tag 1,
 * each serialized by that type's own contract.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Container for the controller -> ee response.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InterceptorContextResponse")]
    internal sealed class InterceptorContextResponse : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and created up front, so the list is never null. protobuf-net adds decoded
        /// items to this existing instance instead of assigning a new one, which is why no setter
        /// is needed.
        /// </summary>
        private readonly List<global::AlviRel.Agent.Conf.ControllerConfigurationContext> _contexts = new List<AlviRel.Agent.Conf.ControllerConfigurationContext>();

        /// <summary>
        /// A repeated field with no DefaultValue. An empty list writes nothing, and reading it back
        /// gives an empty list, not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"contexts", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::AlviRel.Agent.Conf.ControllerConfigurationContext> contexts
        {
            get { return _contexts; }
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
