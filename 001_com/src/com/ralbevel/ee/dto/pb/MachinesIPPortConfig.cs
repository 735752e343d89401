/*
 * Describes a node as one protobuf-net message. It holds an optional timestamp, component id,
 * application id, node name and node local id, plus two optional Entries messages at tags 3 and 8.
 * Each scalar keeps a nullable backing field, a presence flag and a ShouldSerialize hook, so only
 * values that were assigned or read from the wire are written back. The two string getters fall
 * back to ic.r results when unset, while the Entries members simply return null.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using com.ralbevel.ee.rest.controller.proto.request;
using AlviRel.Agent.Interceptors;

namespace com.ralbevel.ee.dto.pb {
	[global::System.Serializable, ProtoContract(Name=@"MachinesIPPortConfig")]
	internal class MachinesIPPortConfig : global::ProtoBuf.IExtensible {
		private long? _timestamp;
		/// <summary>
		/// TwosComplement writes the long as a plain varint, so any negative value takes ten bytes
		/// on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long timestamp {
			get => _timestamp ?? default(long);
			set => _timestamp = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isTimestampSpecified {
			get => _timestamp != null;
			// With _timestamp null, setting true stores the getter's 0. With _timestamp 42,
			// setting false clears it, and a later read gives 0. Setting true while it holds 42
			// leaves it alone.
			set { if(value == (_timestamp==null)) _timestamp = value ? this.timestamp : (long?)null; }
		}
		private bool ShouldSerializetimestamp() => isTimestampSpecified;
		private void ResetTimestamp() => isTimestampSpecified = false;

		/// <summary>
		/// This is a nested message under tag 3 with no presence flag. Null means absent and is not
		/// written.
		/// </summary>
		private com.ralbevel.ee.rest.controller.proto.request.Entries _componentIdVsNodeIdVsResolutionInfo;
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"componentIdVsNodeIdVsResolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public com.ralbevel.ee.rest.controller.proto.request.Entries componentIdVsNodeIdVsResolutionInfo {
			get => _componentIdVsNodeIdVsResolutionInfo;
			set => _componentIdVsNodeIdVsResolutionInfo = value;
		}
		private long? _currentNodeComponentId;
		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"currentNodeComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long currentNodeComponentId {
			// This reads 0 when unset, the same as a sent 0; check
			// isCurrentNodeComponentIdSpecified to tell the two apart.
			get => _currentNodeComponentId ?? default(long);
			set => _currentNodeComponentId = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isCurrentNodeComponentIdSpecified {
			get => _currentNodeComponentId != null;
			set { if(value == (_currentNodeComponentId==null)) _currentNodeComponentId = value ? this.currentNodeComponentId : (long?)null; }
		}
		private bool ShouldSerializecurrentNodeComponentId() => isCurrentNodeComponentIdSpecified;
		private void ResetCurrentNodeComponentId() => isCurrentNodeComponentIdSpecified = false;

		private long? _applicationId;
		[global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long applicationId {
			get => _applicationId ?? default(long);
			set => _applicationId = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isApplicationIdSpecified {
			get => _applicationId != null;
			// Same rule as the other flags: only a change of state acts, and turning the flag on
			// from unset stores 0.
			set { if(value == (_applicationId==null)) _applicationId = value ? this.applicationId : (long?)null; }
		}
		private bool ShouldSerializeapplicationId() => isApplicationIdSpecified;
		private void ResetApplicationId() => isApplicationIdSpecified = false;

		private string _nodeName;
		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"nodeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string nodeName {
			// When _nodeName is null, the getter returns ic.r's result for these arguments. A
			// caller therefore cannot tell from this getter alone whether a name was sent; use
			// isNodeNameSpecified.
			get => this._nodeName ?? ic.r(1004335573,0,null);
			set => this._nodeName = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isNodeNameSpecified {
			get => this._nodeName != null;
			// Turning the flag on from unset copies the getter's ic.r fallback into _nodeName,
			// making it a real value that will be serialized.
			set { if(value == (this._nodeName==null)) this._nodeName = value ? nodeName : null; }
		}
		private bool ShouldSerializenodeName() => this.isNodeNameSpecified;
		private void ResetNodeName() => this.isNodeNameSpecified = false;

		private string _nodeUniqueLocalId;
		[global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"nodeUniqueLocalId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string nodeUniqueLocalId {
			// This follows the same fallback pattern as nodeName, but with different ic.r
			// arguments, so the two unset strings need not read the same.
			get => this._nodeUniqueLocalId?? ic.r(1004335569,4,null);
			set => this._nodeUniqueLocalId = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isNodeUniqueLocalIdSpecified {
			get => this._nodeUniqueLocalId != null;
			set { if(value == (this._nodeUniqueLocalId==null)) this._nodeUniqueLocalId = value ? nodeUniqueLocalId : null; }
		}
		private bool ShouldSerializenodeUniqueLocalId() => this.isNodeUniqueLocalIdSpecified;
		private void ResetNodeUniqueLocalId() => this.isNodeUniqueLocalIdSpecified = false;

		/// <summary>
		/// A second Entries message at tag 8, independent of the one at tag 3. Both share a type,
		/// so only the tag number keeps them apart on the wire.
		/// </summary>
		private com.ralbevel.ee.rest.controller.proto.request.Entries _componentIdVsUnresolvedIdVsResolutionInfo;
		[global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"componentIdVsUnresolvedIdVsResolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public com.ralbevel.ee.rest.controller.proto.request.Entries componentIdVsUnresolvedIdVsResolutionInfo {
			get => _componentIdVsUnresolvedIdVsResolutionInfo;
			set => _componentIdVsUnresolvedIdVsResolutionInfo = value;
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

	}
}
