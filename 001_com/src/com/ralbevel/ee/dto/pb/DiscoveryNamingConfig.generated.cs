/*
 * Describes a naming scheme as a protobuf-net message made of an optional scheme type string in
 * field 2 and a repeated list of name-value properties in field 3. The string uses a nullable
 * backing field with a "" fallback getter and a Specified toggle to track presence. The list is
 * created once and filled in place. Fields this contract does not declare go to a lazily created
 * extension object.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// DiscoveryNamingConfig
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DiscoveryNamingConfig")]
    internal class DiscoveryNamingConfig : global::ProtoBuf.IExtensible
    {
        private string _namingSchemeType;
        private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _properties = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"namingSchemeType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string namingSchemeType
        {
            // Reads "" when unset. Check namingSchemeTypeSpecified to know whether a value was
            // supplied.
            get { return _namingSchemeType ?? ""; }
            set { _namingSchemeType = value; }
        }
        /// <summary>Gets or sets whether the value of namingSchemeType is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool namingSchemeTypeSpecified
        {
            get { return _namingSchemeType != null; }
            // Setting true on an unset field stores "", which is then written. Setting false
            // discards the current text.
            set { if (value == (_namingSchemeType == null)) _namingSchemeType = value ? namingSchemeType : null; }
        }
        private bool ShouldSerializenamingSchemeType() { return namingSchemeTypeSpecified; }
        private void ResetnamingSchemeType() { namingSchemeTypeSpecified = false; }

        /// <summary>
        /// Each pair is encoded as its own nested message. The list has no setter, so callers fill
        /// or clear it in place.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> properties
        {
            get { return _properties; }
        }
  
        /// <summary>
        /// Null until protobuf-net asks for it with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
