/*
 * Defines protobuf-net message classes for matching rules and agent settings. StringMatch
 * describes one string test: a match type, a pattern, an inversion flag, a value list and regex
 * group numbers. CookieMatchData combines three StringMatch objects for cookie name, value and
 * path. The remaining classes identify transaction flow items and hold XML-to-Java binding and
 * XPath expression settings. Each optional scalar lives in a nullable field, so a value that was
 * never set differs from one set to its default; getters substitute a fallback, while the
 * Specified, ShouldSerialize and Reset members report or clear whether a value was stored.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Each ProtoMember number is the wire tag, so changing one breaks compatibility with data
    /// already written.
    /// </summary>
    [Serializable, ProtoBuf.ProtoContract(Name = "StringMatch")]
    internal class StringMatch : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means unset: the getter then reports "EQUALS", and ShouldSerializematchType returns
        /// false, so the fallback is not written.
        /// </summary>
        private string _matchType;
        private string _matchPattern;
        private bool? _inverse;
        private string _extendedMatchType;
        private string _extendedMatchPattern;
        /// <summary>
        /// Both lists are created with the object and have no setter, so callers fill them in place
        /// and they are never null.
        /// </summary>
        private readonly List<string> _inList = new List<string>();
        private readonly List<int> _regexGroups = new List<int>();
        private ProtoBuf.IExtension extensionObject;

        public StringMatch() {}

        [ProtoMember(2, IsRequired = false, Name=@"matchType", DataFormat = ProtoBuf.DataFormat.Default)]
        public string matchType
        {
            // A stored value, including an empty string, is returned as-is; only null falls back
            // to "EQUALS".
            get { return _matchType ?? @"EQUALS"; }
            set { _matchType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool matchTypeSpecified
        {
            get { return _matchType != null; }
            set
            {
                // The setter acts only when the requested state differs from the current one. For
                // example, setting it true while the field is null stores "EQUALS", so the
                // fallback becomes explicit. Setting it false while a value is stored clears it to
                // null. Any other combination leaves the field unchanged.
                if (value == (_matchType == null))
                    _matchType = value ? this.matchType : null;
            }
        }

        /// <summary>
        /// Returns true only when a value was stored, including one equal to the fallback, so an
        /// explicitly set "EQUALS" is still written.
        /// </summary>
        private bool ShouldSerializematchType()
        {
            return matchTypeSpecified;
        }

        /// <summary>
        /// Clearing through matchTypeSpecified sets the field back to null, so the getter falls
        /// back to "EQUALS" again.
        /// </summary>
        private void ResetmatchType()
        {
            matchTypeSpecified = false;
        }

        [ProtoMember(3, IsRequired = false, Name=@"matchPattern", DataFormat = ProtoBuf.DataFormat.Default)]
        public string matchPattern
        {
            // An unset pattern reads as an empty string, so callers cannot tell unset from empty
            // without matchPatternSpecified.
            get { return _matchPattern ?? ""; }
            set { _matchPattern = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool matchPatternSpecified
        {
            get { return _matchPattern != null; }
            set
            {
                if (value == (_matchPattern == null))
                    _matchPattern = value ? this.matchPattern : null;
            }
        }

        private bool ShouldSerializematchPattern()
        {
            return matchPatternSpecified;
        }

        private void ResetmatchPattern()
        {
            matchPatternSpecified = false;
        }

        [ProtoMember(4, IsRequired = false, Name=@"inverse", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool inverse
        {
            // Unset reads as false, the same as an explicit false; only inverseSpecified tells the
            // two apart.
            get { return _inverse ?? false; }
            set { _inverse = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool inverseSpecified
        {
            get { return _inverse != null; }
            set
            {
                // The nullable cast is needed because the conditional mixes bool and null; setting
                // this true while unset stores false.
                if (value == (_inverse == null))
                    _inverse = value ? this.inverse : (bool?)null;
            }
        }

        private bool ShouldSerializeinverse()
        {
            return inverseSpecified;
        }

        private void Resetinverse()
        {
            inverseSpecified = false;
        }

        /// <summary>
        /// Repeated tag 5 has no setter, so entries decoded from the wire are added to this
        /// existing list.
        /// </summary>
        [ProtoMember(5, Name = @"inList", DataFormat = ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> inList
        {
            get { return _inList; }
        }

        [ProtoMember(7, IsRequired = false, Name = @"extendedMatchType", DataFormat = ProtoBuf.DataFormat.Default)]
        public string extendedMatchType
        {
            // Unlike matchType, this field falls back to "CONTAINS" when unset.
            get { return _extendedMatchType ?? "CONTAINS"; }
            set { _extendedMatchType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool extendedMatchTypeSpecified
        {
            get { return _extendedMatchType != null; }
            set
            {
                if (value == (_extendedMatchType == null))
                    _extendedMatchType = value ? this.extendedMatchType : null;
            }
        }

        [ProtoMember(8, IsRequired = false, Name = @"extendedMatchPattern", DataFormat = ProtoBuf.DataFormat.Default)]
        public string extendedMatchPattern
        {
            get { return _extendedMatchPattern ?? ""; }
            set { _extendedMatchPattern = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool extendedMatchPatternSpecified
        {
            // This property has only a getter, so it reports whether a pattern was stored but
            // cannot clear it.
            get { return _extendedMatchPattern != null; }
        }

        /// <summary>
        /// TwosComplement uses plain varint encoding, so each negative group number takes ten bytes
        /// on the wire.
        /// </summary>
        [ProtoMember(9, Name = @"regexGroups", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> regexGroups
        {
            get { return _regexGroups; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // The Extensible helper creates the extension store on first use only when
            // createIfMissing is true, and otherwise may return null.
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Identifies a transaction flow item by component id, unresolved backend call id, a component
    /// flag and an optional entity definition.
    /// </summary>
    [Serializable, ProtoBuf.ProtoContract(Name = "TransactionFlowItemIdentifier")]
    internal class TransactionFlowItemIdentifier : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null marks each field as unset, so an unset id reads as 0 but is not serialized.
        /// </summary>
        private long? _componentId;
        private long? _unresolvedBackendCallId;
        private bool? _componentIdentifier;
        private EntityDefinition _entityDefinition;
        private ProtoBuf.IExtension extensionObject;

        public TransactionFlowItemIdentifier() {}

        [ProtoMember(1, IsRequired = false, Name=@"componentId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long componentId
        {
            // An id that was never set returns 0, the same as an explicit 0; componentIdSpecified
            // distinguishes them.
            get { return _componentId ?? default(long); }
            set { _componentId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool componentIdSpecified
        {
            get { return _componentId != null; }
            set
            {
                // For example, setting this true while unset stores 0, so the id is written on the
                // next serialization.
                if (value == (_componentId == null))
                    _componentId = value ? this.componentId : (long?)null;
            }
        }

        private bool ShouldSerializecomponentId()
        {
            return componentIdSpecified;
        }

        private void ResetcomponentId()
        {
            componentIdSpecified = false;
        }

        [ProtoMember(2, IsRequired = false, Name=@"unresolvedBackendCallId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long unresolvedBackendCallId
        {
            get { return _unresolvedBackendCallId ?? default(long); }
            set { _unresolvedBackendCallId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool unresolvedBackendCallIdSpecified
        {
            get { return _unresolvedBackendCallId != null; }
            set
            {
                if (value == (_unresolvedBackendCallId == null))
                    _unresolvedBackendCallId = value ? this.unresolvedBackendCallId : (long?)null;
            }
        }

        private bool ShouldSerializeunresolvedBackendCallId()
        {
            return unresolvedBackendCallIdSpecified;
        }

        private void ResetunresolvedBackendCallId()
        {
            unresolvedBackendCallIdSpecified = false;
        }

        [ProtoMember(3, IsRequired = false, Name=@"componentIdentifier", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool componentIdentifier
        {
            get { return _componentIdentifier ?? default(bool); }
            set { _componentIdentifier = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool componentIdentifierSpecified
        {
            get { return _componentIdentifier != null; }
            set
            {
                if (value == (_componentIdentifier == null))
                    _componentIdentifier = value ? this.componentIdentifier : (bool?)null;
            }
        }

        private bool ShouldSerializecomponentIdentifier()
        {
            return componentIdentifierSpecified;
        }

        private void ResetcomponentIdentifier()
        {
            componentIdentifierSpecified = false;
        }

        [ProtoMember(4, IsRequired = false, Name = @"entityDefinition", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EntityDefinition entityDefinition
        {
            // Returns null when no entity definition was set; DefaultValue(null) marks null as
            // this property's default.
            get { return _entityDefinition; }
            set { _entityDefinition = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Holds a binding class name and an ordered chain of getter names.
    /// </summary>
    [Serializable, ProtoBuf.ProtoContract(Name = "XMLJavaBindingConfig")]
    internal class XMLJavaBindingConfig : ProtoBuf.IExtensible
    {
        private string _bindingClassName;
        private readonly List<string> _chainedGetter = new List<string>();
        private ProtoBuf.IExtension extensionObject;

        public XMLJavaBindingConfig() {}

        [ProtoMember(2, IsRequired = false, Name=@"bindingClassName", DataFormat = ProtoBuf.DataFormat.Default)]
        public string bindingClassName
        {
            // An unset binding class name reads as "JAVABEAN" but is written only if a value was
            // stored.
            get { return _bindingClassName ?? "JAVABEAN"; }
            set { _bindingClassName = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool bindingClassNameSpecified
        {
            get { return _bindingClassName != null; }
            set
            {
                if (value == (_bindingClassName == null))
                    _bindingClassName = value ? this.bindingClassName : null;
            }
        }

        private bool ShouldSerializebindingClassName()
        {
            return bindingClassNameSpecified;
        }

        private void ResetbindingClassName()
        {
            bindingClassNameSpecified = false;
        }

        /// <summary>
        /// Getter names are kept in the order they are added or decoded.
        /// </summary>
        [ProtoMember(3, Name = @"chainedGetter", DataFormat = ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> chainedGetter
        {
            get { return _chainedGetter; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Holds one XPath expression and an optional flag that reads as false when unset.
    /// </summary>
    [Serializable, ProtoBuf.ProtoContract(Name = "XPathExpressionConfig")]
    internal class XPathExpressionConfig : ProtoBuf.IExtensible
    {
        private bool? _optional;
        private string _expression;
        private ProtoBuf.IExtension extensionObject;

        public XPathExpressionConfig() {}

        [ProtoMember(2, IsRequired = false, Name=@"optional", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool optional
        {
            get { return _optional ?? default(bool); }
            set { _optional = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool optionalSpecified
        {
            get { return _optional != null; }
            set
            {
                // Setting this true while unset stores false, which makes the flag explicit
                // without changing what the getter returns.
                if (value == (_optional == null))
                    _optional = value ? this.optional : (bool?)null;
            }
        }

        private bool ShouldSerializeoptional()
        {
            return optionalSpecified;
        }

        private void Resetoptional()
        {
            optionalSpecified = false;
        }

        [ProtoMember(3, IsRequired = false, Name=@"expression", DataFormat = ProtoBuf.DataFormat.Default)]
        public string expression
        {
            // An unset expression reads as an empty string.
            get { return _expression ?? ""; }
            set { _expression = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool expressionSpecified
        {
            // Read-only: it reports whether an expression was stored but has no setter to clear
            // it.
            get { return _expression != null; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Combines a match type with separate StringMatch rules for a cookie's name, value and path.
    /// </summary>
    [Serializable, ProtoBuf.ProtoContract(Name = "CookieMatchData")]
    internal class CookieMatchData : ProtoBuf.IExtensible
    {
        private string _matchType;
        private StringMatch _name;
        private StringMatch _value;
        private StringMatch _path;
        private ProtoBuf.IExtension extensionObject;

        public CookieMatchData() {}

        [ProtoMember(2, IsRequired = false, Name=@"matchType", DataFormat = ProtoBuf.DataFormat.Default)]
        public string matchType
        {
            // This matchType falls back to "COOKIES", not the "EQUALS" used by StringMatch.
            get { return _matchType ?? "COOKIES"; }
            set { _matchType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool matchTypeSpecified
        {
            get { return _matchType != null; }
            set
            {
                if (value == (_matchType == null))
                    _matchType = value ? this.matchType : null;
            }
        }

        private bool ShouldSerializematchType()
        {
            return matchTypeSpecified;
        }

        private void ResetmatchType()
        {
            matchTypeSpecified = false;
        }

        [ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch name
        {
            // Each of name, value and path stays null until assigned, so callers must check for
            // null before use.
            get { return _name; }
            set { _name = value; }
        }

        [ProtoMember(4, IsRequired = false, Name=@"value", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch value
        {
            get { return _value; }
            set { _value = value; }
        }

        [ProtoMember(5, IsRequired = false, Name=@"path", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch path
        {
            get { return _path; }
            set { _path = value; }
        }

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // As in the other classes, unknown fields are kept here so they survive a read and
            // rewrite.
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
