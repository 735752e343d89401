/*
 * Protobuf-net message describing one node. It holds an optional timestamp, current-node component
 * id and application id as nullable longs (tags 2, 4, 5), optional node name and node-unique local
 * id strings (tags 6, 7), and two Entries sub-messages (tags 3 and 8). The scalars and strings
 * share one pattern: a null backing field means absent, and the public getter puts a fallback in
 * its place (0 for the longs, a computed string for the strings). Each *Specified flag, with its
 * ShouldSerialize/Reset pair, reads or clears that presence. The two Entries members have no such
 * flag, so null there means absent. Unknown wire fields are kept in extensionObject.
 */
using System;
namespace com.ralbevel.ee.dto.pb
{
	[global::ProtoBuf.ProtoContract(Name="MachinesIPPortConfig")]
	[global::System.Serializable]
	internal class MachinesIPPortConfig : global::ProtoBuf.IExtensible
	{
		public MachinesIPPortConfig()
		{
		}
		
		#region global::ProtoBuf.IExtensible Members
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		#endregion

		#region Other/private Members
		private long? _timestamp;

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool TimestampSpecified
		{ // used to XmlSerializer - not really unused
			get { return _timestamp != null; }
			// Only a change of state does anything. Setting true on an unset value stores 0 via
			// Timestamp, and setting false resets it to null.
			set { if (value == (_timestamp == null)) _timestamp = value ? (long?)this.Timestamp : null; }
		}
		private bool ShouldSerializeTimestamp() { return TimestampSpecified; }
		private void ResetTimestamp() { TimestampSpecified = false; }
		
		#endregion
		#region Other/private Members
		/// <summary>
		/// No Specified flag exists for this field, so presence is simply a non-null reference.
		/// </summary>
		private global::com.ralbevel.ee.rest.controller.proto.request.Entries _componentIdVsNodeIdVsResolutionInfo;
		#endregion
		
		#region Other/private Members
		private long? _currentNodeComponentId;

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool CurrentNodeComponentIdSpecified
		{ // used to XmlSerializer - not really unused
			get { return _currentNodeComponentId != null; }
			// Same pattern as TimestampSpecified. Setting true on an unset id stores 0, which is
			// then serialized as an explicit zero.
			set { if (value == (_currentNodeComponentId == null)) _currentNodeComponentId = value ? (long?)this.CurrentNodeComponentId : null; }
		}
		private bool ShouldSerializeCurrentNodeComponentId() { return CurrentNodeComponentIdSpecified; }
		private void ResetCurrentNodeComponentId() { CurrentNodeComponentIdSpecified = false; }
		
		#endregion
		#region Other/private Members
		private long? _applicationId;

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool ApplicationIdSpecified
		{ // used to XmlSerializer - not really unused
			get { return _applicationId != null; }
			// Setting false is the only way back to absent, since assigning ApplicationId, even 0,
			// always marks it present.
			set { if (value == (_applicationId == null)) _applicationId = value ? (long?)this.ApplicationId : null; }
		}
		private bool ShouldSerializeApplicationId() { return ApplicationIdSpecified; }
		private void ResetApplicationId() { ApplicationIdSpecified = false; }
		
		#endregion
		private global::ProtoBuf.IExtension extensionObject;
		
		
		#region Properties
		/// <summary>
		/// The field numbers, not the order of members in the class, fix the wire layout. Tags 2 to
		/// 8 are each used exactly once in this message.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long Timestamp
		{
			get { return _timestamp ?? 0L; }
			set { _timestamp = value; }
		}
		
		/// <summary>
		/// The declared default is null. Because the setter stores whatever it is given, assigning
		/// null leaves this sub-message out of the output.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="componentIdVsNodeIdVsResolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(default(global::com.ralbevel.ee.rest.controller.proto.request.Entries))]
		public global::com.ralbevel.ee.rest.controller.proto.request.Entries ComponentIdVsNodeIdVsResolutionInfo
		{
			get { return _componentIdVsNodeIdVsResolutionInfo; }
			set { _componentIdVsNodeIdVsResolutionInfo = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="currentNodeComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long CurrentNodeComponentId
		{
			// An unset id reads as 0, so callers cannot tell 0 from absent without
			// CurrentNodeComponentIdSpecified.
			get { return _currentNodeComponentId ?? 0L; }
			set { _currentNodeComponentId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long ApplicationId
		{
			get { return _applicationId ?? 0L; }
			set { _applicationId = value; }
		}
		
		#region Other/private Members
		private string _nodeName;

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool NodeNameSpecified
		{ // used to XmlSerializer - not really unused
			get { return _nodeName != null; }
			// Setting true on an unset name stores the getter's computed fallback string, which
			// from then on is serialized as if it had been assigned.
			set { if (value == (_nodeName == null)) _nodeName = value ? this.NodeName : (string)null; }
		}
		private bool ShouldSerializeNodeName() { return NodeNameSpecified; }
		private void ResetNodeName() { NodeNameSpecified = false; }
		
		#endregion
		#region Other/private Members
		private string _nodeUniqueLocalId;

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool NodeUniqueLocalIdSpecified
		{ // used to XmlSerializer - not really unused
			get { return _nodeUniqueLocalId != null; }
			set { if (value == (_nodeUniqueLocalId == null)) _nodeUniqueLocalId = value ? this.NodeUniqueLocalId : (string)null; }
		}
		private bool ShouldSerializeNodeUniqueLocalId() { return NodeUniqueLocalIdSpecified; }
		private void ResetNodeUniqueLocalId() { NodeUniqueLocalIdSpecified = false; }
		
		#endregion
		
		#region Properties
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="nodeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string NodeName
		{
			// Does not return null while unset, so check NodeNameSpecified to test presence.
			get { return _nodeName ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255312, 'ã', 6); }
			set { _nodeName = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="nodeUniqueLocalId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string NodeUniqueLocalId
		{
			// Same fallback scheme as NodeName, with its own yi.l arguments.
			get { return _nodeUniqueLocalId ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255326, '\u000F', 8); }
			set { _nodeUniqueLocalId = value; }
		}
		#endregion
		#region Properties
		/// <summary>
		/// Tag 8 carries a second Entries value, separate from the one under tag 3. Its backing
		/// field is declared just after this property.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="componentIdVsUnresolvedIdVsResolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(default(global::com.ralbevel.ee.rest.controller.proto.request.Entries))]
		public global::com.ralbevel.ee.rest.controller.proto.request.Entries ComponentIdVsUnresolvedIdVsResolutionInfo
		{
			get { return _componentIdVsUnresolvedIdVsResolutionInfo; }
			set { _componentIdVsUnresolvedIdVsResolutionInfo = value; }
		}
		private global::com.ralbevel.ee.rest.controller.proto.request.Entries _componentIdVsUnresolvedIdVsResolutionInfo;
		#endregion
		#endregion
	}
}
