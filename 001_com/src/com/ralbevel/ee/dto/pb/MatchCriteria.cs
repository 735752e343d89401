/*
 * Pairs a custom match rule with a naming configuration as a protobuf-net message. Both are nested
 * messages, at tags 2 and 3, and are null when absent; DefaultValue(null) keeps a null member from
 * being written. Fields with unknown tags read while decoding are kept for re-encoding.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="MatchCriteria")]
    internal class MatchCriteria : ProtoBuf.IExtensible
    {
        /// <summary>
        /// The getter returns null, not an empty object, when no rule was set or decoded, so
        /// callers must check before use.
        /// </summary>
        private com.ralbevel.ee.dto.pb.CustomMatchPointDefinition _matchRule;
        [ProtoMember(2, IsRequired = false, Name=@"matchRule", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.CustomMatchPointDefinition matchRule
        {
            get { return _matchRule; }
            set { _matchRule = value; }
        }
        private com.ralbevel.ee.dto.pb.DiscoveryNamingConfig _namingConfig;
        [ProtoMember(3, IsRequired = false, Name=@"namingConfig", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.DiscoveryNamingConfig namingConfig
        {
            get { return _namingConfig; }
            set { _namingConfig = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
