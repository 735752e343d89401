/*
 * Holds the fields of a protobuf message named ReregisterNodeTicket for reading and writing with
 * protobuf-net: a numeric node id, a flag, a node unique local id, and current and new
 * application, component and node names. Each optional field sits in a nullable backing field
 * whose null state means absent. The public value property hides that null behind 0, false or an
 * empty string. A has-property reports presence, and where a ShouldSerialize method exists,
 * protobuf-net calls it so that only fields that were set are written. Fields this class has no
 * member for are kept in an extension object.
 */
namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReregisterNodeTicket")]
	internal class ReregisterNodeTicket : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Null means field 2 was never assigned or read; assigning any value, including 0, marks
		/// it present.
		/// </summary>
		private long? _nodeId;
		/// <summary>
		/// TwosComplement writes the id as a plain varint, so a negative id takes ten bytes on the
		/// wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long nodeId
		{
			// Reading an absent id gives 0, so a caller that must tell an unset id from a real 0
			// has to check hasNodeId.
			get { return _nodeId ?? default(long); }
			set { _nodeId = value; }
		}
		[global::System.ComponentModel.Browsable(false)]
		[global::System.Xml.Serialization.XmlIgnore]
		public bool hasNodeId
		{
			get { return _nodeId != null; }
			// Changes the backing field only when the requested presence differs from the current
			// one. Example: with _nodeId null, setting true stores 0 (the getter's default) and
			// marks it present; with _nodeId 5, setting true keeps 5, and setting false clears it
			// to null.
			set { if (value == (_nodeId == null))_nodeId = value ? this.nodeId : (long?)null; }
		}
		/// <summary>
		/// protobuf-net finds this method by its name and skips field 2 when it returns false;
		/// ResetnodeId clears presence through the same has-setter.
		/// </summary>
		private bool ShouldSerializenodeId() { return hasNodeId; }
		private void ResetnodeId() { hasNodeId = false; }
		
		private bool? _moveNode;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"moveNode", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool moveNode
		{
			get { return _moveNode ?? default(bool); }
			set { _moveNode = value; }
		}
		[global::System.ComponentModel.Browsable(false)]
		[global::System.Xml.Serialization.XmlIgnore]
		public bool hasMoveNode
		{
			get { return _moveNode != null; }
			set { if (value == (_moveNode == null))_moveNode = value ? this.moveNode : (bool?)null; }
		}
		private bool ShouldSerializemoveNode() { return hasMoveNode; }
		
		private string _currentApplicationName;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"currentApplicationName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string currentApplicationName
		{
			// A null name reads as an empty string, yet the field stays absent; an explicitly
			// assigned "" reads the same but is present and is written.
			get { return _currentApplicationName ?? ""; }
			set { _currentApplicationName = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasCurrentApplicationName
		{
			// Presence has only a getter here: it turns true by assigning currentApplicationName,
			// including "", and false again by assigning null.
			get { return _currentApplicationName != null; }
		}
		private bool ShouldSerializecurrentApplicationName() { return hasCurrentApplicationName; }
		
		private string _currentComponentName;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"currentComponentName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string currentComponentName
		{
			get { return _currentComponentName ?? ""; }
			set { _currentComponentName = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasCurrentComponentName
		{
			get { return _currentComponentName != null; }
			// Setting true on an absent name stores "", so the field is then written as an empty
			// string; setting false drops it back to null.
			set { if (value == (_currentComponentName == null))_currentComponentName = value ? this.currentComponentName : (string)null; }
		}
		private bool ShouldSerializecurrentComponentName() { return hasCurrentComponentName; }
		private void ResetcurrentComponentName() { hasCurrentComponentName = false; }
		
		private string _currentNodeName;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"currentNodeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string currentNodeName
		{
			get { return _currentNodeName ?? ""; }
			set { _currentNodeName = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasCurrentNodeName
		{
			get { return _currentNodeName != null; }
			set { if (value == (_currentNodeName == null))_currentNodeName = value ? this.currentNodeName : (string)null; }
		}
		private bool ShouldSerializecurrentNodeName() { return hasCurrentNodeName; }
		private void ResetcurrentNodeName() { hasCurrentNodeName = false; }
		
		private string _nodeUniqueLocalId;
		/// <summary>
		/// Wire number 10 sits between fields 6 and 7 in declaration order; protobuf-net matches
		/// fields by this number, so changing it breaks reading data written with the old number.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"nodeUniqueLocalId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string nodeUniqueLocalId
		{
			get { return _nodeUniqueLocalId ?? ""; }
			set { _nodeUniqueLocalId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasNodeUniqueLocalId
		{
			get { return _nodeUniqueLocalId != null; }
			set { if (value == (_nodeUniqueLocalId == null))_nodeUniqueLocalId = value ? this.nodeUniqueLocalId : (string)null; }
		}
		private bool ShouldSerializenodeUniqueLocalId() { return hasNodeUniqueLocalId; }
		private void ResetnodeUniqueLocalId() { hasNodeUniqueLocalId = false; }
		
		private string _newApplicationName;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"newApplicationName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string newApplicationName
		{
			get { return _newApplicationName ?? ""; }
			set { _newApplicationName = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasNewApplicationName
		{
			get { return _newApplicationName != null; }
			set { if (value == (_newApplicationName == null))_newApplicationName = value ? this.newApplicationName : (string)null; }
		}
		private bool ShouldSerializenewApplicationName() { return hasNewApplicationName; }
		private void ResetnewApplicationName() { hasNewApplicationName = false; }
		
		private string _newComponentName;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"newComponentName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string newComponentName
		{
			get { return _newComponentName ?? ""; }
			set { _newComponentName = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasNewComponentName
		{
			get { return _newComponentName != null; }
			set { if (value == (_newComponentName == null))_newComponentName = value ? this.newComponentName : (string)null; }
		}
		private bool ShouldSerializenewComponentName() { return hasNewComponentName; }
		private void ResetnewComponentName() { hasNewComponentName = false; }
		
		private string _newNodeName;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"newNodeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string newNodeName
		{
			get { return _newNodeName ?? ""; }
			set { _newNodeName = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool hasNewNodeName
		{
			// Like hasCurrentApplicationName, presence changes only through assigning newNodeName,
			// with null clearing it.
			get { return _newNodeName != null; }
		}
		private bool ShouldSerializenewNodeName() { return hasNewNodeName; }
		
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// protobuf-net keeps fields that have no member here in extensionObject so a read followed
		/// by a write carries them along; with createIfMissing false it returns null when none were
		/// stored.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
