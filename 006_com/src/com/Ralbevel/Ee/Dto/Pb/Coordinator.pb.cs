/*
 * Defines protobuf-net message contracts for servlet match rules, HTTP parameter and header
 * matching, sets of async transaction configs, and the results of browsing classes and methods.
 * The classes are plain data holders: the serializer or a caller fills them, and the properties
 * read them back. The optional strings and the timestamp keep a nullable backing field so an
 * absent value can be told apart from a set one, and the serializer checks the paired Specified,
 * ShouldSerialize and Reset members before writing. Repeated fields are read-only lists created
 * with the object, so decoding appends to them and callers edit them in place. Unknown fields are
 * kept in a per-object extension so they survive a decode and re-encode, and warnings CS1591 and
 * CS0612 are suppressed until the closing restore.
 */
#pragma warning disable CS1591, CS0612
namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Message with a match type and two StringMatch matchers, one for the name and one for the
    /// value. ServletMatchRule uses it for both its parameters list and its headers list. The
    /// numbers in the ProtoMember attributes are the wire tags, so changing one breaks reading data
    /// written with the old number.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HTTPParameterMatchData")]
    internal class HTTPParameterMatchData : global::ProtoBuf.IExtensible
    {
        public HTTPParameterMatchData() {}
        
        /// <summary>
        /// Null means the field is absent and is not written; any non-null string, including an
        /// empty one, counts as set.
        /// </summary>
        private string _matchType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"matchType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string matchType
        {
          // The getter never returns null: when the backing field is null it returns the result of
          // yi.l(null, 1289255314, '`', 4). Reading matchType therefore cannot show whether the
          // field was set; check matchTypeSpecified for that.
          get { return _matchType ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255314, '`', 4); }
          set { _matchType = value; }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool matchTypeSpecified
        {
          get { return _matchType != null; }
          set
          {
            // Acts only when the requested state differs from the current one. Example: with
            // _matchType null, setting true gives true == true, so the field stores the getter's
            // fallback and becomes set. With _matchType holding a value, setting false gives false
            // == false, so the field is cleared to null. A request that matches the current state
            // leaves the field unchanged.
            if (value == (_matchType == null))
              _matchType = value ? matchType : (string) null;
          }
        }
        
        /// <summary>
        /// protobuf-net finds ShouldSerialize plus the member name by convention; a false result
        /// skips tag 2 on write, so only a non-null backing field is written.
        /// </summary>
        private bool ShouldSerializematchType() { bool v = matchTypeSpecified; return v; }
        
        /// <summary>
        /// Found by the same naming convention; it clears the field back to null through the
        /// Specified setter.
        /// </summary>
        private void ResetmatchType() { matchTypeSpecified = false; }
        
        /// <summary>
        /// A nested message. With DefaultValue(null), a null reference is not written, and after
        /// decoding it stays null when tag 3 was absent, so readers must check for null.
        /// </summary>
        private StringMatch _name;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch name
        {
          get { return _name; }
          set { _name = value; }
        }
        
        private StringMatch _value;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch value
        {
          get { return _value; }
          set { _value = value; }
        }
        /// <summary>
        /// Holds unknown fields met while decoding so they are written back on re-encode; it stays
        /// null until something asks for it with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// An explicit interface implementation, so it is reached only through IExtensible; the
        /// helper creates the extension object only when createIfMissing is true and otherwise may
        /// return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Message describing one servlet match rule. It combines an optional parent rule, an HTTP
    /// method string and StringMatch matchers for class name, servlet name, URI, host and port. It
    /// also holds lists of parameter, cookie, header and XPath matchers, binding and method-split
    /// configs, and name/value properties.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ServletMatchRule")]
    internal class ServletMatchRule : global::ProtoBuf.IExtensible
    {
        public ServletMatchRule() {}
        
        /// <summary>
        /// A nested IMatchPointRule message under tag 1; null when absent, and null is not written.
        /// </summary>
        private IMatchPointRule _parent;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public IMatchPointRule parent
        {
          get { return _parent; }
          set { _parent = value; }
        }
        
        private string _httpMethod;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"httpMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string httpMethod
        {
          // Same fallback pattern as matchType: a null backing field reads as the result of
          // yi.l(null, 1289255315, 'Ø', 5), so use httpMethodSpecified to tell whether the method
          // was set.
          get { return _httpMethod ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255315, 'Ø', 5); }
          set { _httpMethod = value; }
        }
        
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool httpMethodSpecified
        {
          get { return _httpMethod != null; }
          set
          {
            // True on an unset field stores the fallback value, false on a set field clears it to
            // null, and a request matching the current state changes nothing.
            if (value == (_httpMethod == null))
              _httpMethod = value ? httpMethod : (string) null;
          }
        }
        
        /// <summary>
        /// When false, tag 2 is left out of the output, so an unset method is never sent as its
        /// fallback value.
        /// </summary>
        private bool ShouldSerializehttpMethod() { bool v = httpMethodSpecified; return v; }
        
        private void ResethttpMethod() { httpMethodSpecified = false; }
        
        private StringMatch _className;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch className
        {
          get { return _className; }
          set { _className = value; }
        }
        
        private StringMatch _servletName;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"servletName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch servletName
        {
          get { return _servletName; }
          set { _servletName = value; }
        }
        
        private StringMatch _uri;
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"uri", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch uri
        {
          get { return _uri; }
          set { _uri = value; }
        }
        
        private StringMatch _host;
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"host", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch host
        {
          get { return _host; }
          set { _host = value; }
        }
        
        /// <summary>
        /// Port is matched through a StringMatch rather than a number, so any port comparison works
        /// on text.
        /// </summary>
        private StringMatch _port;
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"port", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch port
        {
          get { return _port; }
          set { _port = value; }
        }
        
        /// <summary>
        /// No setter and a readonly field, so the list is never null and cannot be replaced;
        /// protobuf-net adds each decoded tag 8 entry to this same instance, and decoding into an
        /// object that already has entries keeps the old ones.
        /// </summary>
        private readonly global::System.Collections.Generic.List<HTTPParameterMatchData> _parameters = new global::System.Collections.Generic.List<HTTPParameterMatchData>();
        [global::ProtoBuf.ProtoMemberAttribute(8, Name=@"parameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<HTTPParameterMatchData> parameters
        {
          get { return _parameters; }
        }
        
        /// <summary>
        /// Same read-only list pattern: callers add or remove cookie matchers in place, and an
        /// empty list writes nothing for tag 9.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CookieMatchData> _cookies = new global::System.Collections.Generic.List<CookieMatchData>();
        [global::ProtoBuf.ProtoMemberAttribute(9, Name=@"cookies", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CookieMatchData> cookies
        {
          get { return _cookies; }
        }
        
        /// <summary>
        /// Repeated tag 10; entries are decoded in wire order and appended to the existing list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<XPathExpressionConfig> _xpathExpressionConfig = new global::System.Collections.Generic.List<XPathExpressionConfig>();
        [global::ProtoBuf.ProtoMemberAttribute(10, Name=@"xpathExpressionConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<XPathExpressionConfig> xpathExpressionConfig
        {
          get { return _xpathExpressionConfig; }
        }
        
        /// <summary>
        /// Optional nested message under tag 11; null means absent and is not written.
        /// </summary>
        private XMLJavaBindingConfig _xmlJavaBindingConfig;
        [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"xmlJavaBindingConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public XMLJavaBindingConfig xmlJavaBindingConfig
        {
          get { return _xmlJavaBindingConfig; }
          set { _xmlJavaBindingConfig = value; }
        }
        
        /// <summary>
        /// Optional nested message under tag 12; like the other message fields it stays null unless
        /// assigned or decoded.
        /// </summary>
        private MethodTransactionSplitConfig _methodSplitConfig;
        [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"methodSplitConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MethodTransactionSplitConfig methodSplitConfig
        {
          get { return _methodSplitConfig; }
          set { _methodSplitConfig = value; }
        }
        
        /// <summary>
        /// Uses NameValuePair from the alvirel.pb.Common namespace; the list is kept in order and
        /// duplicate names are neither merged nor rejected here.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _ruleProperties = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
        [global::ProtoBuf.ProtoMemberAttribute(13, Name=@"ruleProperties", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> ruleProperties
        {
          get { return _ruleProperties; }
        }
        
        /// <summary>
        /// Uses the same HTTPParameterMatchData type as parameters, but tag 14 keeps header entries
        /// apart from parameter entries on the wire, so they are never merged when decoded.
        /// </summary>
        private readonly global::System.Collections.Generic.List<HTTPParameterMatchData> _headers = new global::System.Collections.Generic.List<HTTPParameterMatchData>();
        [global::ProtoBuf.ProtoMemberAttribute(14, Name=@"headers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<HTTPParameterMatchData> headers
        {
          get { return _headers; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Message holding a list of AsyncTransactionConfig entries and an optional timestamp.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncTransactionConfigs")]
    internal class AsyncTransactionConfigs : global::ProtoBuf.IExtensible
    {
        public AsyncTransactionConfigs() {}
        
        /// <summary>
        /// Nullable so an absent timestamp can be told apart from an explicit 0. TwosComplement
        /// writes a plain varint, not zigzag, so a negative value takes ten bytes on the wire.
        /// </summary>
        private long? _timestamp;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long timestamp
        {
          // An unset timestamp reads as 0. Example: a new instance returns 0 with
          // timestampSpecified false, while setting timestamp = 0 stores 0, makes
          // timestampSpecified true and causes 0 to be written.
          get { return _timestamp ?? default(long); }
          set { _timestamp = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool timestampSpecified
        {
          get { return _timestamp != null; }
          set
          {
            // Setting true on an unset field stores 0, the getter's default; setting false on a
            // set field clears it; a request matching the current state does nothing.
            if (value == (_timestamp == null))
              _timestamp = value ? timestamp : (long?) null;
          }
        }
        
        /// <summary>
        /// Gates the writing of tag 2 on the backing field being non-null, not on the value being
        /// non-zero.
        /// </summary>
        private bool ShouldSerializetimestamp() { bool v = timestampSpecified; return v; }
        
        private void Resettimestamp() { timestampSpecified = false; }

        /// <summary>
        /// Read-only repeated field under tag 3; decoding appends, and an empty list writes
        /// nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<AsyncTransactionConfig> _asyncTransactionConfigs = new global::System.Collections.Generic.List<AsyncTransactionConfig>();
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"asyncTransactionConfigs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<AsyncTransactionConfig> asyncTransactionConfigs
        {
          get { return _asyncTransactionConfigs; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Message describing one browsed class: a name, a node id and an instrumented flag. Unlike the
    /// classes above, it has no Specified members, so absence and default cannot be told apart
    /// after decoding.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClassBrowseInfo")]
    internal class ClassBrowseInfo : global::ProtoBuf.IExtensible
    {
        public ClassBrowseInfo() {}
        
        /// <summary>
        /// A new instance starts with the result of yi.l(null, 1289255316, ' ', 2). protobuf-net
        /// compares against the DefaultValue("") attribute, not this initializer, when deciding
        /// whether to leave the field out of the output.
        /// </summary>
        private string _name = global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255316, ' ', 2);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
          get { return _name; }
          set { _name = value; }
        }
        
        /// <summary>
        /// Omitted from the output when 0, so a decoded 0 may mean either an explicit 0 or an
        /// absent field.
        /// </summary>
        private long _nodeId;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"nodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long nodeId
        {
          get { return _nodeId; }
          set { _nodeId = value; }
        }
        
        /// <summary>
        /// False is the default and is not written; only true appears on the wire.
        /// </summary>
        private bool _instrumented;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"instrumented", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool instrumented
        {
          get { return _instrumented; }
          set { _instrumented = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Message holding the browsed classes and a truncated flag sent along with them.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClassBrowseOperationResult")]
    internal class ClassBrowseOperationResult : global::ProtoBuf.IExtensible
    {
        public ClassBrowseOperationResult() {}
        
        /// <summary>
        /// Read-only list under tag 1; entries are appended during decoding and keep wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ClassBrowseInfo> _classesInfo = new global::System.Collections.Generic.List<ClassBrowseInfo>();
        [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"classesInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ClassBrowseInfo> classesInfo
        {
          get { return _classesInfo; }
        }

        /// <summary>
        /// Written only when true; nothing in this class sets it from the list count, so the code
        /// that fills the result decides its value.
        /// </summary>
        private bool _truncated;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"truncated", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool truncated
        {
          get { return _truncated; }
          set { _truncated = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Message describing one browsed method: name, return type, parameter count and parameter type
    /// strings, modifier flags, the instrumented flag and an interceptor description.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MethodBrowseInfo")]
    internal class MethodBrowseInfo : global::ProtoBuf.IExtensible
    {
        public MethodBrowseInfo() {}
        
        /// <summary>
        /// Initialized from the result of yi.l(null, 1289255313, 'µ', 7); leaving it out of the
        /// output depends on the value equaling the DefaultValue("") attribute.
        /// </summary>
        private string _name = global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255313, 'µ', 7);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
          get { return _name; }
          set { _name = value; }
        }
        
        private string _returnType = global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255316, '\u0016', 2);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"returnType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string returnType
        {
          get { return _returnType; }
          set { _returnType = value; }
        }
        
        /// <summary>
        /// Stored and sent on its own; nothing here keeps it equal to params.Count, so producers
        /// must set both consistently.
        /// </summary>
        private int _paramLength;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"paramLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int paramLength
        {
          get { return _paramLength; }
          set { _paramLength = value; }
        }
        
        private readonly global::System.Collections.Generic.List<string> _params = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"params", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> @params
        {
          get { return _params; }
        }
        
        private bool _instrumented;
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"instrumented", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool instrumented
        {
          get { return _instrumented; }
          set { _instrumented = value; }
        }
        
        /// <summary>
        /// Each modifier flag has its own tag and is written only when true. Nothing here enforces
        /// combinations, for example that at most one of privateMethod, protectedMethod and
        /// publicMethod is set.
        /// </summary>
        private bool _abstractMethod;
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"abstractMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool abstractMethod
        {
          get { return _abstractMethod; }
          set { _abstractMethod = value; }
        }
        
        private bool _finalMethod;
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"finalMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool finalMethod
        {
          get { return _finalMethod; }
          set { _finalMethod = value; }
        }
        
        private bool _nativeMethod;
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"nativeMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool nativeMethod
        {
          get { return _nativeMethod; }
          set { _nativeMethod = value; }
        }
        
        private bool _staticMethod;
        [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"staticMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool staticMethod
        {
          get { return _staticMethod; }
          set { _staticMethod = value; }
        }
        
        private bool _synchronizedMethod;
        [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"synchronizedMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool synchronizedMethod
        {
          get { return _synchronizedMethod; }
          set { _synchronizedMethod = value; }
        }
        
        private bool _privateMethod;
        [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"privateMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool privateMethod
        {
          get { return _privateMethod; }
          set { _privateMethod = value; }
        }
        
        private bool _protectedMethod;
        [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"protectedMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool protectedMethod
        {
          get { return _protectedMethod; }
          set { _protectedMethod = value; }
        }
        
        private bool _publicMethod;
        [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name=@"publicMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool publicMethod
        {
          get { return _publicMethod; }
          set { _publicMethod = value; }
        }
        
        private string _interceptorDescription = global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255319, '\u009F', 1);
        [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = false, Name=@"interceptorDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string interceptorDescription
        {
          get { return _interceptorDescription; }
          set { _interceptorDescription = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Message holding the browsed methods and a truncated flag, laid out like
    /// ClassBrowseOperationResult.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MethodBrowseOperationResult")]
    internal class MethodBrowseOperationResult : global::ProtoBuf.IExtensible
    {
        public MethodBrowseOperationResult() {}
        
        /// <summary>
        /// Get-only list that is never null; decoding appends MethodBrowseInfo entries from tag 1
        /// in order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<MethodBrowseInfo> _methodsInfo = new global::System.Collections.Generic.List<MethodBrowseInfo>();
        [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"methodsInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<MethodBrowseInfo> methodsInfo
        {
          get { return _methodsInfo; }
        }
        
        /// <summary>
        /// Written only when true; a missing tag decodes as false.
        /// </summary>
        private bool _truncated;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"truncated", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool truncated
        {
          get { return _truncated; }
          set { _truncated = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
#pragma warning restore CS1591, CS0612
