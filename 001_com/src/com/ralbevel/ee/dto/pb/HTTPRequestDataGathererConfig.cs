/*
 * Holds the settings for gathering data from an HTTP request as a protobuf-net message with tags 1
 * to 9: a nested parent config, several read-only lists, three optional flags and an optional
 * expression string. Optional scalars keep a nullable backing field, so an unset value can be told
 * apart from an explicit false or empty string. The Specified properties and the
 * ShouldSerialize/Reset methods expose that state to the serializers. Fields with undeclared tags
 * are kept in the extension object.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="HTTPRequestDataGathererConfig")]
    internal partial class HTTPRequestDataGathererConfig : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nested message under tag 1, which is null when absent; DefaultValue(null) lets
        /// serializers treat null as the default, so nothing is written for it.
        /// </summary>
        private com.ralbevel.ee.dto.pb.ADataGathererConfig _parent;
        [ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.ADataGathererConfig parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// The list is created with the instance and has no setter, so it is never null. The
        /// deserializer appends decoded items into it, so callers add or clear items rather than
        /// replace it. An empty list writes nothing.
        /// </summary>
        private readonly System.Collections.Generic.List<com.ralbevel.ee.dto.pb.HTTPRequestParameter> _requestParameters = new System.Collections.Generic.List<com.ralbevel.ee.dto.pb.HTTPRequestParameter>();
        [ProtoMember(2, Name=@"requestParameters", DataFormat = ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<com.ralbevel.ee.dto.pb.HTTPRequestParameter> requestParameters
        {
            get { return _requestParameters; }
        }
  
        /// <summary>
        /// Null means the flag was never set, and the getter then reports false. Setting false
        /// explicitly makes the field non-null, so false gets written.
        /// </summary>
        private bool? _gatherURL;
        [ProtoMember(3, IsRequired = false, Name=@"gatherURL", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool gatherURL
        {
            get { return _gatherURL ?? false; }
            set { _gatherURL = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool gatherURLSpecified
        {
            get { return _gatherURL != null; }
            // Acts only when the requested state differs from the current one. With the field
            // null, setting true stores false (the getter's default), so an explicit false is
            // serialized. With the field true, setting false resets it to null. With the field
            // true, setting true leaves it unchanged.
            set { if (value == (_gatherURL==null)) _gatherURL = value ? gatherURL : (bool?)null; }
        }
        /// <summary>
        /// Serializers find this method by name and skip the member while it is unset; Reset
        /// returns the member to the unset state.
        /// </summary>
        private bool ShouldSerializegatherURL() { return gatherURLSpecified; }
        private void ResetgatherURL() { gatherURLSpecified = false; }

        /// <summary>
        /// Follows the same nullable pattern as gatherURL, under tag 4: when unset it reads as
        /// false and is not serialized.
        /// </summary>
        private bool? _gatherSessionId;
        [ProtoMember(4, IsRequired = false, Name=@"gatherSessionId", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool gatherSessionId
        {
            get { return _gatherSessionId ?? false; }
            set { _gatherSessionId = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool gatherSessionIdSpecified
        {
            get { return _gatherSessionId != null; }
            set { if (value == (_gatherSessionId==null)) _gatherSessionId = value ? gatherSessionId : (bool?)null; }
        }
        private bool ShouldSerializegatherSessionId() { return gatherSessionIdSpecified; }
        private void ResetgatherSessionId() { gatherSessionIdSpecified = false; }

        /// <summary>
        /// Tag 5 follows the same pattern; when unset it reads as false and is left out of the
        /// output.
        /// </summary>
        private bool? _gatherUserPrincipal;
        [ProtoMember(5, IsRequired = false, Name=@"gatherUserPrincipal", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool gatherUserPrincipal
        {
            get { return _gatherUserPrincipal ?? false; }
            set { _gatherUserPrincipal = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool gatherUserPrincipalSpecified
        {
            get { return _gatherUserPrincipal != null; }
            set { if (value == (_gatherUserPrincipal==null)) _gatherUserPrincipal = value ? gatherUserPrincipal : (bool?)null; }
        }
        private bool ShouldSerializegatherUserPrincipal() { return gatherUserPrincipalSpecified; }
        private void ResetgatherUserPrincipal() { gatherUserPrincipalSpecified = false; }

        /// <summary>
        /// Tags 6 to 8 are repeated strings. Each list is allocated up front and is read-only, like
        /// requestParameters.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _cookieNames = new System.Collections.Generic.List<string>();
        [ProtoMember(6, Name=@"cookieNames", DataFormat = ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<string> cookieNames
        {
            get { return _cookieNames; }
        }
  
        private readonly System.Collections.Generic.List<string> _sessionKeys = new System.Collections.Generic.List<string>();
        [ProtoMember(7, Name=@"sessionKeys", DataFormat = ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<string> sessionKeys
        {
            get { return _sessionKeys; }
        }
  
        private readonly System.Collections.Generic.List<string> _headers = new System.Collections.Generic.List<string>();
        [ProtoMember(8, Name=@"headers", DataFormat = ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<string> headers
        {
            get { return _headers; }
        }
  
        /// <summary>
        /// Null means unset and reads as an empty string, so the getter cannot tell unset from an
        /// empty expression; userPrincipalEvalExpressionSpecified tells them apart.
        /// </summary>
        private string _userPrincipalEvalExpression;
        [ProtoMember(9, IsRequired = false, Name=@"userPrincipalEvalExpression", DataFormat = ProtoBuf.DataFormat.Default)]
        public string userPrincipalEvalExpression
        {
            get { return _userPrincipalEvalExpression ?? ""; }
            set { _userPrincipalEvalExpression = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool userPrincipalEvalExpressionSpecified
        {
            get { return _userPrincipalEvalExpression != null; }
            // Setting true on an unset field stores an empty string, which is then serialized.
            set { if (value == (_userPrincipalEvalExpression==null)) _userPrincipalEvalExpression = value ? userPrincipalEvalExpression : null; }
        }
        private bool ShouldSerializeuserPrincipalEvalExpression() { return userPrincipalEvalExpressionSpecified; }
        private void ResetuserPrincipalEvalExpression() { userPrincipalEvalExpressionSpecified = false; }

        /// <summary>
        /// Created lazily when createIfMissing is true. It holds fields whose tags this class does
        /// not declare, so they survive a decode followed by a re-encode.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
