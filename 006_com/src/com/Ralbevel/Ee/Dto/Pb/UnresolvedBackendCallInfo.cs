/*
 * Holds the fields of a protobuf message named UnresolvedBackendCallInfo for protobuf-net: two
 * nested message members, two repeated name/value lists, a display name and several 64-bit numeric
 * fields. Nested messages are plain references where null means absent. The lists are created with
 * the object and filled in place when reading. Each scalar field uses a nullable backing field
 * whose null state means absent; a has-property exposes that state, and some fields also have a
 * ShouldSerialize method that protobuf-net consults before writing. Unknown fields are kept in an
 * extension object.
 */
namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnresolvedBackendCallInfo")]
	internal class UnresolvedBackendCallInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// There is no has-flag for a sub-message: null means absent and nothing is written for
		/// field 1.
		/// </summary>
		private APersistentObject _parent;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public APersistentObject parent
		{
			get { return _parent; }
			set { _parent = value; }
		}
		private NodeResolutionInfo _resolutionInfo;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"resolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public NodeResolutionInfo resolutionInfo
		{
			get { return _resolutionInfo; }
			set { _resolutionInfo = value; }
		}
		/// <summary>
		/// Created once and never replaced; with no setter, protobuf-net adds each decoded field 3
		/// entry to this same list, so the property is never null and an empty list writes nothing.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _metaInfo = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
		[global::ProtoBuf.ProtoMember(3, Name=@"metaInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> metaInfo
		{
			get { return _metaInfo; }
		}
		
		private long? _applicationId;
		/// <summary>
		/// TwosComplement encodes the id as a plain varint, so negative values take ten bytes; the
		/// same holds for the other long fields below.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long applicationId
		{
			// An absent id reads as 0, indistinguishable from a stored 0 without hasApplicationId.
			get { return _applicationId ?? default(long); }
			set { _applicationId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasApplicationId
		{
			get { return _applicationId != null; }
			// Changes the backing field only when the requested presence differs. Example: with
			// the id absent, setting true stores 0 and marks it present; with 42 stored, setting
			// true keeps 42 and setting false clears it to null.
			set { if (value == (_applicationId == null))_applicationId = value ? this.applicationId : (long?)null; }
		}
		/// <summary>
		/// protobuf-net calls this by its name and omits field 4 when it returns false;
		/// ResetapplicationId clears presence through the has-setter.
		/// </summary>
		private bool ShouldSerializeapplicationId() { return hasApplicationId; }
		private void ResetapplicationId() { hasApplicationId = false; }
		
		private long? _createdOn;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"createdOn", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long createdOn
		{
			get { return _createdOn ?? default(long); }
			set { _createdOn = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasCreatedOn
		{
			get { return _createdOn != null; }
			// Setting true on an absent value stores 0; setting false drops a stored value to
			// null.
			set { if (value == (_createdOn == null))_createdOn = value ? this.createdOn : (long?)null; }
		}
		
		private string _displayName;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"displayName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string displayName
		{
			// An absent name reads as an empty string; presence can only change by assigning
			// displayName, with null clearing it.
			get { return _displayName ?? ""; }
			set { _displayName = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasDisplayName
		{
			get { return _displayName != null; }
		}
		
		/// <summary>
		/// Same ownership as metaInfo: one fixed list for field 7, filled in place on read and
		/// never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _visualizationProperties = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
		[global::ProtoBuf.ProtoMember(7, Name=@"visualizationProperties", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> visualizationProperties
		{
			get { return _visualizationProperties; }
		}
		
		private long? _applicationComponentNodeId;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long applicationComponentNodeId
		{
			// Fields 8 and 9 hold separate values; each reads 0 when absent, so check its
			// has-property to tell absent from 0.
			get { return _applicationComponentNodeId ?? default(long); }
			set { _applicationComponentNodeId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasApplicationComponentNodeId
		{
			get { return _applicationComponentNodeId != null; }
			set { if (value == (_applicationComponentNodeId == null))_applicationComponentNodeId = value ? this.applicationComponentNodeId : (long?)null; }
		}
		
		private long? _applicationComponentId;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"applicationComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long applicationComponentId
		{
			get { return _applicationComponentId ?? default(long); }
			set { _applicationComponentId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasApplicationComponentId
		{
			get { return _applicationComponentId != null; }
			set { if (value == (_applicationComponentId == null))_applicationComponentId = value ? this.applicationComponentId : (long?)null; }
		}
		private bool ShouldSerializeapplicationComponentId() { return hasApplicationComponentId; }
		private void ResetapplicationComponentId() { hasApplicationComponentId = false; }
		
		private long? _destinationApplicationId;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"destinationApplicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long destinationApplicationId
		{
			get { return _destinationApplicationId ?? default(long); }
			set { _destinationApplicationId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasDestinationApplicationId
		{
			get { return _destinationApplicationId != null; }
			// Same presence rule as the other has-setters: true on an absent id stores 0, false
			// clears any stored id.
			set { if (value == (_destinationApplicationId == null))_destinationApplicationId = value ? this.destinationApplicationId : (long?)null; }
		}
		private bool ShouldSerializedestinationApplicationId() { return hasDestinationApplicationId; }
		private void ResetdestinationApplicationId() { hasDestinationApplicationId = false; }
		
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// protobuf-net keeps fields that have no member here in extensionObject so they survive a
		/// read followed by a write; with createIfMissing false it returns null when none were
		/// stored.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
