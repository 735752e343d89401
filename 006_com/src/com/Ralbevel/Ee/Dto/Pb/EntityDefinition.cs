/*
 * Protobuf-net message naming an entity by a type string at tag 2 and a numeric id at tag 3, with
 * an optional parent APersistentObject sub-message at tag 1. Type and id live in nullable fields,
 * so an unset value is omitted on serialize rather than written as "" or 0. The public getters
 * hide this by returning those defaults, and the ...Specified properties expose presence. Unknown
 * tags from incoming data are kept through the IExtensible store.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;


namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name=@"EntityDefinition")]
    internal class EntityDefinition : global::ProtoBuf.IExtensible
    {
        private com.ralbevel.ee.dto.pb.APersistentObject _parent;
        private string _entityType;
          
        private long? _entityId;
        private ProtoBuf.IExtension extensionObject;

        public EntityDefinition() {}

          
        /// <summary>
        /// There is no presence flag here: a null parent is simply not written, and
        /// DefaultValue(null) marks null as the unset state.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
          
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"entityType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string entityType
        {
            // Returns "" when unset, so entityTypeSpecified is the only way to tell an absent type
            // from an empty one.
            get { return _entityType ?? ""; }
            set { _entityType = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool entityTypeSpecified
        {
            get { return _entityType != null; }
            set
            {
                if (value == (_entityType == null))
                    _entityType = value ? this.entityType : null;
            }
        }

        private bool ShouldSerializeentityType()
        {
            return entityTypeSpecified;
        }

        private void ResetEntityType()
        {
            entityTypeSpecified = false;
        }

        #endregion
          
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"entityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long entityId
        {
            get { return _entityId ?? default(long); }
            set { _entityId = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool entityIdSpecified
        {
            get { return _entityId != null; }
            set
            {
                // Example: with _entityId null, entityIdSpecified = true sets it to 0 and makes it
                // serialize, and entityIdSpecified = false on 42 clears it. Repeating either value
                // changes nothing.
                if (value == (_entityId == null))
                    _entityId = value ? this.entityId : (long?) null;
            }
        }

        private bool ShouldSerializeentityId()
        {
            return entityIdSpecified;
        }

        private void ResetEntityId()
        {
            entityIdSpecified = false;
        }

        #endregion
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    }

}
