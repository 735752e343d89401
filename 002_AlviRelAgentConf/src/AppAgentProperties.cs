/*
 * Holds agent runtime properties for protobuf serialization. The agent-based constructor copies
 * thread_array_use_tls only when its Specified flag is set; otherwise the value stays true.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using AlviRel.Agent.Conf.Types;

namespace AlviRel.Agent.Conf
{
    [Serializable]
    [ProtoContract(Name = "AppAgentProperties")]
    public class AppAgentProperties : IExtensible
    {
        private IExtension extensionObject;
        private bool _thread_array_use_tls = true;

        public AppAgentProperties(AppAgentBaseType appAgent)
        {
            // Null properties or an unset flag leave the default true, which matches the
            // DefaultValue that protobuf-net relies on.
            if (appAgent.properties != null && appAgent.properties.thread_array_use_tlsSpecified)
            {
                thread_array_use_tls = appAgent.properties.thread_array_use_tls;
            }
        }

        /// <summary>
        /// Used when deserializing.
        /// </summary>
        public AppAgentProperties()
        {
        }

        [DefaultValue(true)]
        [ProtoMember(1, IsRequired = false, Name = "thread_array_use_tls", DataFormat = DataFormat.Default)]
        public bool thread_array_use_tls
        {
            get { return _thread_array_use_tls; }
            set { _thread_array_use_tls = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
