#pragma warning disable CS1591, CS0612, CS3021
using global::System;

namespace AlviRel.Shared.Communication.protobuf
{
    /// <summary>
    /// The contract name and the ProtoMember numbers below fix the wire identity, so renaming a C#
    /// member is harmless but changing a field number breaks compatibility with existing peers.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"DotNetAppPoolRequest")]
    [global::System.Serializable]
    internal class DotNetAppPoolRequest : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as "" and DefaultValue("") matches it, so protobuf-net omits the field while it
        /// stays empty, and a reader that sees no field 1 gets "" back, never null.
        /// </summary>
        private string _url = "";

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        private string _verb = "";

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"verb", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string verb
        {
            get { return _verb; }
            set { _verb = value; }
        }
        /// <summary>
        /// Written as a plain varint (TwosComplement), so a negative value costs ten bytes; the
        /// default of 0 is not written at all.
        /// </summary>
        private int _timeElapsed;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"timeElapsed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int timeElapsed
        {
            get { return _timeElapsed; }
            set { _timeElapsed = value; }
        }
        /// <summary>
        /// Storage for unknown fields met during deserialization, kept so that re-serializing
        /// preserves them.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Lets protobuf-net read or lazily create the extension store; with createIfMissing false
        /// it can return null when nothing was stored.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Component-level config: its shared name and id/version live in the nested AConfigObject, and
    /// this message adds only the component id.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"AAppComponentConfigObject")]
    [global::System.Serializable]
    internal class AAppComponentConfigObject : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means field 1 is absent; DefaultValue(null) tells protobuf-net not to write it.
        /// </summary>
        private AConfigObject _parent;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// Nullable so that "never set" differs from an explicit 0; only a non-null value is
        /// serialized.
        /// </summary>
        private long? _applicationComponentId;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"applicationComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long applicationComponentId
        {
            // Reading an unset id yields 0, so callers must check applicationComponentIdSpecified
            // to tell absence from a real 0.
            get { return _applicationComponentId ?? default(long); }
            set { _applicationComponentId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool applicationComponentIdSpecified
        {
            get { return _applicationComponentId != null; }
            // Acts only when the requested state differs from the current one. Example: backing
            // null, set true, so true == (null == null) holds and it stores the getter's 0;
            // backing 5, set true, nothing changes; backing 5, set false, so false == false holds
            // and it clears to null.
            set { if (value == (_applicationComponentId == null)) _applicationComponentId = value ? this.applicationComponentId : (long?)null; }
        }

        /// <summary>
        /// protobuf-net finds this by its ShouldSerialize&lt;member&gt; name and writes field 2
        /// only when it returns true.
        /// </summary>
        private bool ShouldSerializeapplicationComponentId() => applicationComponentIdSpecified;

        /// <summary>
        /// Found by its Reset&lt;member&gt; name and used to clear the member back to the unset
        /// state.
        /// </summary>
        private void ResetapplicationComponentId() => applicationComponentIdSpecified = false;
        private ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Application-level config, shaped like the component config but carrying applicationId in
    /// field 2.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"AAppConfigObject")]
    [global::System.Serializable]
    internal class AAppConfigObject : global::ProtoBuf.IExtensible
    {

        private AConfigObject _parent;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// Same nullable pattern: null stays off the wire, and an explicit 0 is written.
        /// </summary>
        private long? _applicationId;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long applicationId
        {
            get { return _applicationId ?? default(long); }
            set { _applicationId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool applicationIdSpecified
        {
            get { return _applicationId != null; }
            set { if (value == (_applicationId == null)) _applicationId = value ? this.applicationId : (long?)null; }
        }
        private bool ShouldSerializeapplicationId() => applicationIdSpecified;
        private void ResetapplicationId() => applicationIdSpecified = false;

        private ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Middle link of the chain: wraps the persistent id/version and adds a name.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"AConfigObject")]
    [global::System.Serializable]
    internal class AConfigObject : global::ProtoBuf.IExtensible
    {
        private APersistentObject _parent;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// Nullable backing lets an explicitly empty name be told apart from no name.
        /// </summary>
        private string _name;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            // Returns "" when unset, so the getter never yields null; use nameSpecified to detect
            // absence.
            get { return _name ?? ""; }
            set { _name = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool nameSpecified
        {
            get { return _name != null; }
            // Setting true on an unset name stores ""; setting false clears it to null; setting
            // the state it already has does nothing.
            set { if (value == (_name == null)) _name = value ? this.name : (string)null; }
        }

        private ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"APersistentObject")]
    [global::System.Serializable]
    internal class APersistentObject : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Field numbering starts at 2 in this message; number 1 is not used here.
        /// </summary>
        private long? _id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long id
        {
            // An id or version that was never set reads as 0, the same as a real 0, so the
            // Specified flags are the only way to tell them apart.
            get { return _id ?? default(long); }
            set { _id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool idSpecified
        {
            get { return _id != null; }
            set { if (value == (_id == null)) _id = value ? this.id : (long?)null; }
        }

        private bool ShouldSerializeid() => idSpecified;

        private void Resetid() => idSpecified = false;
        private int? _version;

        /// <summary>
        /// Shares the Specified/ShouldSerialize/Reset hooks with id, so each of the two fields is
        /// omitted independently when unset.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int version
        {
            get { return _version ?? default(int); }
            set { _version = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool versionSpecified
        {
            get { return _version != null; }
            set { if (value == (_version == null)) _version = value ? this.version : (int?)null; }
        }

        private bool ShouldSerializeversion() => versionSpecified;

        private void Resetversion() => versionSpecified = false;

        private ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Points at an entity by a type string and a numeric id, with persistence data in the nested
    /// parent.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EntityDefinition")]
    [global::System.Serializable]
    internal class EntityDefinition : global::ProtoBuf.IExtensible
    {
        private APersistentObject _parent;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        private string _entityType;

        /// <summary>
        /// Empty string and absent are distinct states here; ShouldSerializeentityType writes field
        /// 2 only when the backing string is non-null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"entityType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string entityType
        {
            get { return _entityType ?? ""; }
            set { _entityType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool entityTypeSpecified
        {
            get { return _entityType != null; }
            set { if (value == (_entityType == null)) _entityType = value ? this.entityType : (string)null; }
        }

        private bool ShouldSerializeentityType() => entityTypeSpecified;

        private void ResetentityType() => entityTypeSpecified = false;
        /// <summary>
        /// As with the other longs, an unset entityId reads as 0, so check entityIdSpecified before
        /// treating 0 as a real id.
        /// </summary>
        private long? _entityId;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"entityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long entityId
        {
            get { return _entityId ?? default(long); }
            set { _entityId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool entityIdSpecified
        {
            get { return _entityId != null; }
            set { if (value == (_entityId == null)) _entityId = value ? this.entityId : (long?)null; }
        }

        private bool ShouldSerializeentityId() => entityIdSpecified;

        private void ResetentityId() => entityIdSpecified = false;

        private ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Holds a single repeated field numbered 2, each element a NameValuePair message.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"NameValuePairList")]
    [global::System.Serializable]
    internal class NameValuePairList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly with a getter-only property: protobuf-net appends decoded items into this
        /// existing list, and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _namevaluepairList = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
        [global::ProtoBuf.ProtoMember(2, Name = @"namevaluepairList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> namevaluepairList
        {
            get { return _namevaluepairList; }
        }

        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Whether percentiles are computed and which ones; field numbers start at 2.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"PercentileConfiguration")]
    [global::System.Serializable]
    internal class PercentileConfiguration : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nullable so that an explicit false is written and can be told apart from absent.
        /// </summary>
        private bool? _enabled;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool enabled
        {
            get { return _enabled ?? default(bool); }
            set { _enabled = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool enabledSpecified
        {
            get { return _enabled != null; }
            set { if (value == (_enabled == null)) _enabled = value ? this.enabled : (bool?)null; }
        }
        private bool ShouldSerializeenabled() => enabledSpecified;
        private void Resetenabled() => enabledSpecified = false;

        /// <summary>
        /// Created eagerly, so the property is never null; an empty list sends no field 3.
        /// </summary>
        private readonly global::System.Collections.Generic.List<float> _percentileValues = new global::System.Collections.Generic.List<float>();
        /// <summary>
        /// FixedSize writes each float as a 32-bit fixed value; without IsPacked each element
        /// carries its own field-3 tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"percentileValues", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public global::System.Collections.Generic.List<float> percentileValues
        {
            get { return _percentileValues; }
        }


        /// <summary>
        /// Keeps unknown fields read for this message so they are written back out unchanged.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021
