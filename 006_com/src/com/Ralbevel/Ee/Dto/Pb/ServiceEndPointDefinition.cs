/*
 * Protobuf-net message describing one service endpoint: a parent config object and three optional
 * strings for the entry point type, definition name and match rule XML. A null backing field means
 * the string is not set. The getters turn null into an empty string, so callers must use the
 * Specified properties to tell an absent string from an empty one.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"ServiceEndpointDefinition")]
    internal class ServiceEndpointDefinition : global::ProtoBuf.IExtensible
    {
        private ASubHierarchicalConfigObject _parent;
        private string _entryPointType;
        private string _definitionName;
        private string _matchPointRuleXml;
        private IExtension extensionObject;

        [DefaultValue(null)]
        [ProtoMember(1, IsRequired = false, Name = @"parent",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public ASubHierarchicalConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"entryPointType",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string entryPointType
        {
            // Null becomes an empty string, so reading never returns null, even for a field
            // missing from the wire.
            get => _entryPointType ?? "";
            set { _entryPointType = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool entryPointTypeSpecified
        {
            get { return _entryPointType != null; }
            // Setting true keeps the current text, so an unset field becomes an empty string and
            // is then written; setting false stores null and drops any stored text.
            set { _entryPointType = value ? entryPointType : null; }
        }
        private bool ShouldSerializeentryPointType()
        {
            return entryPointTypeSpecified;
        }
        private void ResetentryPointType()
        {
            entryPointTypeSpecified = false;
        }

        [ProtoMember(3, IsRequired = false, Name = @"definitionName",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string definitionName
        {
            get => _definitionName ?? "";
            // Assigning null through this setter returns the field to the unset state.
            set { _definitionName = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool definitionNameSpecified
        {
            get { return _definitionName != null; }
            set { _definitionName = value ? definitionName : null; }
        }
        private bool ShouldSerializedefinitionName()
        {
            return definitionNameSpecified;
        }
        private void ResetdefinitionName()
        {
            definitionNameSpecified = false;
        }

        [ProtoMember(4, IsRequired = false, Name = @"matchPointRuleXml",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string matchPointRuleXml
        {
            get => _matchPointRuleXml ?? "";
            set { _matchPointRuleXml = value; }
        }
        /// <summary>
        /// Unlike the two strings above, this field has no ShouldSerialize or Reset pair; its set
        /// state is exposed only through this property.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool matchPointRuleXmlSpecified
        {
            get { return _matchPointRuleXml != null; }
            set { _matchPointRuleXml = value ? matchPointRuleXml : null; }
        }
        /// <summary>
        /// Keeps fields this contract does not declare, so they round-trip.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
