/*
 * Links a gatherer configuration and a string match to a parent object as one protobuf-net message
 * of three optional nested references. Each reference sits in an object-typed field that only its
 * typed setter writes, so the getter's cast returns that type or null. Null means the field is
 * left out of the encoded message.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable, ProtoContract(Name="MethodInvocationDataMatchCondition")]
    internal class MethodInvocationDataMatchCondition : IExtensible
    {
        private object _parent;
        [DefaultValue((string) null)]
        [ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
        public APersistentObject parent
        {
            get
            {
                return (APersistentObject)this._parent;
            }
            set
            {
                this._parent = value;
            }
        }

        private object _methodDataGathererConfig;
        [DefaultValue((string) null)]
        [ProtoMember(2, IsRequired=false, Name="methodDataGathererConfig", DataFormat=DataFormat.Default)]
        public MethodInvocationDataGathererConfig methodDataGathererConfig
        {
            get
            {
                return (MethodInvocationDataGathererConfig)this._methodDataGathererConfig;
            }
            set
            {
                this._methodDataGathererConfig = value;
            }
        }

        private object _match;
        [DefaultValue((string) null)]
        [ProtoMember(3, IsRequired=false, Name="match", DataFormat=DataFormat.Default)]
        public StringMatch match
        {
            get
            {
                return (StringMatch)this._match;
            }
            set
            {
                this._match = value;
            }
        }

        /// <summary>
        /// Keeps unknown wire fields for round-tripping and is created lazily, only when
        /// createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
