/*
 * Defines protobuf-net message contracts for HTTP servlet match rules, lists of asynchronous
 * transaction configs, and class and method browse results. Each class only holds data, and
 * protobuf-net reads and writes it by the numeric tags in its ProtoMember attributes. Rules and
 * results nest their items as child messages or repeated lists, so one pass from the outer object
 * encodes the whole tree. Scalar fields follow one of two patterns. Nullable backing fields with a
 * Specified flag keep "absent" apart from "default", while plain fields marked DefaultValue are
 * simply not written when they hold the default. Each class keeps an extension object, so tags it
 * does not declare survive a read and re-write.
 */
namespace com.ralbevel.ee.dto.pb
{
	/// <summary>
	/// A single name/value matcher that ServletMatchRule uses for request parameters and for
	/// headers. Its tags start at 2 and tag 1 is not declared. The tag numbers, not the order of
	/// declaration, form the wire contract, so renumbering a member makes existing encoded data
	/// unreadable for that member.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HTTPParameterMatchData")]
	internal class HTTPParameterMatchData : global::ProtoBuf.IExtensible
	{
		public HTTPParameterMatchData() {}
		
		/// <summary>
		/// Null means the field was absent on the wire. The getter turns null into an empty string,
		/// so only MatchTypeSpecified tells an absent value from an empty one.
		/// </summary>
		private string _matchType;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"matchType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string MatchType
		{
			get { return _matchType ?? ""; }
			set { _matchType = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool MatchTypeSpecified
		{
			get {return _matchType != null; }
			// The setter acts only when the request changes the state. Example: with _matchType
			// null, setting true stores MatchType, which is "" at that moment, so an empty string
			// is then written. Setting true again does nothing, and setting false clears the field
			// back to null.
			set { if (value == (_matchType == null)) _matchType = value ? MatchType : null; }
		}
		/// <summary>
		/// protobuf-net finds the ShouldSerialize and Reset methods by naming convention, so
		/// renaming either one silently changes what gets written.
		/// </summary>
		private bool ShouldSerializeMatchType() { return MatchTypeSpecified; }
		private void ResetMatchType() { MatchTypeSpecified = false; }
		
		/// <summary>
		/// Name and Value are embedded match messages. A null value is not written, and an absent
		/// tag leaves the property null, so readers must null-check both.
		/// </summary>
		private StringMatch _name = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public StringMatch Name
		{
			get { return _name; }
			set { _name = value; }
		}
		private StringMatch _value = null;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public StringMatch Value
		{
			get { return _value; }
			set { _value = value; }
		}
		/// <summary>
		/// Holds tags this contract does not declare; protobuf-net fills it while reading.
		/// GetExtensionObject creates it lazily, and only when createIfMissing is true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	  
	}
	
	/// <summary>
	/// A servlet request match rule that combines an optional parent rule, an HTTP method, and
	/// StringMatch conditions on class, servlet name, URI, host and port. It also holds lists of
	/// parameter, header and cookie matchers, XPath configs, an XML binding config, a method split
	/// config and name-value rule properties. Members are declared out of tag order, with 8 and 9
	/// before 2, which does not affect decoding.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ServletMatchRule")]
	internal class ServletMatchRule : global::ProtoBuf.IExtensible
	{
		public ServletMatchRule() {}
		
		/// <summary>
		/// Tag 1 nests the parent rule as its own message, and a null parent is left out.
		/// </summary>
		private IMatchPointRule _parent = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public IMatchPointRule Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}
		/// <summary>
		/// Repeated fields are readonly lists with only a getter. protobuf-net adds decoded items
		/// to the existing list, and an empty list writes nothing, so an empty list and an absent
		/// one read back the same.
		/// </summary>
		private readonly global::System.Collections.Generic.List<HTTPParameterMatchData> _parameters = new global::System.Collections.Generic.List<HTTPParameterMatchData>();
		[global::ProtoBuf.ProtoMember(8, Name=@"parameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<HTTPParameterMatchData> Parameters
		{
			get { return _parameters; }
		}
	  
		private readonly global::System.Collections.Generic.List<CookieMatchData> _cookies = new global::System.Collections.Generic.List<CookieMatchData>();
		[global::ProtoBuf.ProtoMember(9, Name=@"cookies", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<CookieMatchData> Cookies
		{
			get { return _cookies; }
		}
	  
		/// <summary>
		/// Uses the same nullable pattern as MatchType: HttpMethod returns "" when unset, and
		/// HttpMethodSpecified tells unset apart from empty.
		/// </summary>
		private string _httpMethod;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"httpMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string HttpMethod
		{
			get { return _httpMethod ?? ""; }
			set { _httpMethod = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool HttpMethodSpecified
		{
			get {return _httpMethod != null; }
			set { if (value == (_httpMethod == null)) _httpMethod = value ? HttpMethod : null; }
		}
		private bool ShouldSerializeHttpMethod() { return HttpMethodSpecified; }
		private void ResetHttpMethod() { HttpMethodSpecified = false; }
		
		private StringMatch _className = null;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public StringMatch ClassName
		{
			get { return _className; }
			set { _className = value; }
		}
		private StringMatch _servletName = null;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"servletName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public StringMatch ServletName
		{
			get { return _servletName; }
			set { _servletName = value; }
		}
		private StringMatch _uri = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"uri", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public StringMatch Uri
		{
			get { return _uri; }
			set { _uri = value; }
		}
		private StringMatch _host = null;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"host", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public StringMatch Host
		{
			get { return _host; }
			set { _host = value; }
		}
		/// <summary>
		/// Port is matched through a StringMatch message, not stored as a number.
		/// </summary>
		private StringMatch _port = null;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"port", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public StringMatch Port
		{
			get { return _port; }
			set { _port = value; }
		}
		private readonly global::System.Collections.Generic.List<XPathExpressionConfig> _xpathExpressionConfig = new global::System.Collections.Generic.List<XPathExpressionConfig>();
		[global::ProtoBuf.ProtoMember(10, Name=@"xpathExpressionConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<XPathExpressionConfig> XpathExpressionConfig
		{
			get { return _xpathExpressionConfig; }
		}
	  
		/// <summary>
		/// These single nested configs are optional, and null is left out of the encoding.
		/// </summary>
		private XMLJavaBindingConfig _xmlJavaBindingConfig = null;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"xmlJavaBindingConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public XMLJavaBindingConfig XmlJavaBindingConfig
		{
			get { return _xmlJavaBindingConfig; }
			set { _xmlJavaBindingConfig = value; }
		}
		private MethodTransactionSplitConfig _methodSplitConfig = null;
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"methodSplitConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public MethodTransactionSplitConfig MethodSplitConfig
		{
			get { return _methodSplitConfig; }
			set { _methodSplitConfig = value; }
		}
		/// <summary>
		/// The pairs use a message contract from another namespace, so changing that message's tags
		/// also changes how this field is encoded.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _ruleProperties = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
		[global::ProtoBuf.ProtoMember(13, Name=@"ruleProperties", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> RuleProperties
		{
			get { return _ruleProperties; }
		}
	  
		/// <summary>
		/// Headers reuse the parameter matcher message at tag 14, and each entry carries its own
		/// match type, name and value.
		/// </summary>
		private readonly global::System.Collections.Generic.List<HTTPParameterMatchData> _headers = new global::System.Collections.Generic.List<HTTPParameterMatchData>();
		[global::ProtoBuf.ProtoMember(14, Name=@"headers", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<HTTPParameterMatchData> Headers
		{
			get { return _headers; }
		}
	  
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	  
	}
	
	/// <summary>
	/// Wraps a list of asynchronous transaction configs together with a timestamp. The C# property
	/// Configs maps to the wire name asyncTransactionConfigs at tag 3, and no tag 1 is declared.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncTransactionConfigs")]
	internal class AsyncTransactionConfigs : global::ProtoBuf.IExtensible
	{
		public AsyncTransactionConfigs() {}
		
		private readonly global::System.Collections.Generic.List<AsyncTransactionConfig> _asyncTransactionConfigs = new global::System.Collections.Generic.List<AsyncTransactionConfig>();
		[global::ProtoBuf.ProtoMember(3, Name=@"asyncTransactionConfigs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<AsyncTransactionConfig> Configs
		{
			get { return _asyncTransactionConfigs; }
		}
	  
		private long? _timestamp;
		/// <summary>
		/// TwosComplement encodes the long as a plain varint, so a negative timestamp always takes
		/// ten bytes on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long Timestamp
		{
			// An unset timestamp reads as 0; check TimestampSpecified to tell a missing timestamp
			// from an explicit 0.
			get { return _timestamp ?? default(long); }
			set { _timestamp = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool TimestampSpecified
		{
			get {return _timestamp != null; }
			// Setting true on an unset field stores 0, which is the getter's value at that point.
			// Setting false clears the field, and any other call leaves it unchanged.
			set { if (value == (_timestamp == null)) _timestamp = value ? (long?)Timestamp : null; }
		}
		private bool ShouldSerializeTimestamp() { return TimestampSpecified; }
		private void ResetTimestamp() { TimestampSpecified = false; }
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	  
	}

	/// <summary>
	/// One class entry in a browse result, holding the class name, a node id and an instrumented
	/// flag.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClassBrowseInfo")]
	internal class ClassBrowseInfo : global::ProtoBuf.IExtensible
	{
		public ClassBrowseInfo() {}

		/// <summary>
		/// These fields start at their defaults instead of null. DefaultValue tells protobuf-net to
		/// skip writing a field that equals its default, so an empty name, a node id of 0 or a
		/// false flag reads back exactly like an absent field.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		private long _nodeId = default(long);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long NodeId
		{
			get { return _nodeId; }
			set { _nodeId = value; }
		}
		private bool _instrumented = default(bool);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"instrumented", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool Instrumented
		{
			get { return _instrumented; }
			set { _instrumented = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Browse result that pairs the class entries with a Truncated flag. The flag is a separate
	/// field, and nothing in this class ties it to the list's count.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClassBrowseOperationResult")]
	internal class ClassBrowseOperationResult : global::ProtoBuf.IExtensible
	{
		public ClassBrowseOperationResult() {}
		private readonly global::System.Collections.Generic.List<ClassBrowseInfo> _classesInfo = new global::System.Collections.Generic.List<ClassBrowseInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"classesInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<ClassBrowseInfo> ClassesInfo
		{
			get { return _classesInfo; }
		}

		/// <summary>
		/// False is the default and is not written, so a reader sees false whether the flag was
		/// sent as false or was absent.
		/// </summary>
		private bool _truncated = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"truncated", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool Truncated
		{
			get { return _truncated; }
			set { _truncated = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Describes one method: its name, return type, parameter count and parameter type strings, its
	/// modifier and instrumentation flags, and an interceptor description.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MethodBrowseInfo")]
	internal class MethodBrowseInfo : global::ProtoBuf.IExtensible
	{
		public MethodBrowseInfo() {}

		private string _name = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		private string _returnType = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"returnType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ReturnType
		{
			get { return _returnType; }
			set { _returnType = value; }
		}
		/// <summary>
		/// ParamLength is stored separately from Params, and nothing here keeps it equal to
		/// Params.Count. For example, a method with two parameters would carry ParamLength 2 and
		/// two strings in Params, but a reader should not assume the two agree.
		/// </summary>
		private int _paramLength = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"paramLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int ParamLength
		{
			get { return _paramLength; }
			set { _paramLength = value; }
		}
		/// <summary>
		/// Each entry is written as its own tag-4 string in list order, and decoding appends them
		/// back in the same order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _params = new global::System.Collections.Generic.List<string>();
		[global::ProtoBuf.ProtoMember(4, Name=@"params", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<string> Params
		{
			get { return _params; }
		}

		private bool _instrumented = default(bool);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"instrumented", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool Instrumented
		{
			get { return _instrumented; }
			set { _instrumented = value; }
		}
		/// <summary>
		/// Each modifier is an independent bool at its own tag, and nothing here enforces valid
		/// combinations such as private and public excluding each other.
		/// </summary>
		private bool _abstractMethod = default(bool);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"abstractMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool AbstractMethod
		{
			get { return _abstractMethod; }
			set { _abstractMethod = value; }
		}
		private bool _finalMethod = default(bool);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"finalMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool FinalMethod
		{
			get { return _finalMethod; }
			set { _finalMethod = value; }
		}
		private bool _nativeMethod = default(bool);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"nativeMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool NativeMethod
		{
			get { return _nativeMethod; }
			set { _nativeMethod = value; }
		}
		private bool _staticMethod = default(bool);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"staticMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool StaticMethod
		{
			get { return _staticMethod; }
			set { _staticMethod = value; }
		}
		private bool _synchronizedMethod = default(bool);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"synchronizedMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool SynchronizedMethod
		{
			get { return _synchronizedMethod; }
			set { _synchronizedMethod = value; }
		}
		private bool _privateMethod = default(bool);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"privateMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool PrivateMethod
		{
			get { return _privateMethod; }
			set { _privateMethod = value; }
		}
		private bool _protectedMethod = default(bool);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"protectedMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool ProtectedMethod
		{
			get { return _protectedMethod; }
			set { _protectedMethod = value; }
		}
		private bool _publicMethod = default(bool);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"publicMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool PublicMethod
		{
			get { return _publicMethod; }
			set { _publicMethod = value; }
		}
		/// <summary>
		/// An empty string is the default, so it is not written, and an absent field decodes to "".
		/// </summary>
		private string _interceptorDescription = "";
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"interceptorDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string InterceptorDescription
		{
			get { return _interceptorDescription; }
			set { _interceptorDescription = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The method-browse counterpart of ClassBrowseOperationResult, with the same layout: entries
	/// at tag 1 and Truncated at tag 2, where a false Truncated is not written.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MethodBrowseOperationResult")]
	internal class MethodBrowseOperationResult : global::ProtoBuf.IExtensible
	{
		public MethodBrowseOperationResult() {}
		private readonly global::System.Collections.Generic.List<MethodBrowseInfo> _methodsInfo = new global::System.Collections.Generic.List<MethodBrowseInfo>();
		[global::ProtoBuf.ProtoMember(1, Name=@"methodsInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<MethodBrowseInfo> MethodsInfo
		{
			get { return _methodsInfo; }
		}

		private bool _truncated = default(bool);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"truncated", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool Truncated
		{
			get { return _truncated; }
			set { _truncated = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
