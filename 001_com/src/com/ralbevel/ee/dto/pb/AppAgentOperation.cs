/*
 * Defines a protobuf-net message for an agent operation: a parent object, operation name, affected
 * entity, node id, a list of name/value properties, status, start time and description. Each
 * optional scalar sits in a nullable backing field, so the message can tell a field that was never
 * set from one set to its default. The public getter hides that difference by returning "" or 0.
 * The matching Specified flag, and for most of these fields a ShouldSerialize hook, exposes
 * presence to serializers. Fields the contract does not know are kept in an extension object so
 * they survive a read-then-write round trip.
 */
using System;
using System.Collections.Generic;
using global::ProtoBuf;
using global::alvirel.pb.Common;
using global::System.ComponentModel;
using global::System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="AppAgentOperation")]
	internal class AppAgentOperation : global::ProtoBuf.IExtensible
	{
		
		/// <summary>
		/// Nested message at field 1; a null reference is left out when writing, and reading a
		/// message without it leaves this null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public APersistentObject parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="operationName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string operationName
		{
			get
			{
				// Reads as an empty string while unset, so an empty result cannot tell absence
				// from an empty name; operationNameSpecified tells them apart.
				return _operationName ?? "";
			}
			set
			{
				_operationName = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool operationNameSpecified
		{
			get
			{
				return _operationName != null;
			}
			set
			{
				// Acts only when the requested state differs from the current one. Setting true on
				// an unset name stores the getter's "" so the field becomes present but empty;
				// setting false on "abc" stores null and drops it from output.
				if (value == (_operationName == null))
				{
					_operationName = value ? operationName: null;
				}
			}
		}
		/// <summary>
		/// Serializers find this hook by its name pattern and use it to decide whether to write the
		/// field; it mirrors the presence flag.
		/// </summary>
		private bool ShouldSerializeoperationName()
		{
			return operationNameSpecified;
		}
		/// <summary>
		/// Reset hook, found by the same name pattern, that returns the field to unset through the
		/// Specified setter.
		/// </summary>
		private void ResetoperationName()
		{
			operationNameSpecified = false;
		}
		
		[global::System.ComponentModel.DefaultValue(null)]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="affectedEntity", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public EntityDefinition affectedEntity
		{
			get
			{
				return _affectedEntity;
			}
			set
			{
				_affectedEntity = value;
			}
		}
		
		/// <summary>
		/// ZigZag maps signed values so small magnitudes stay short on the wire: 0 becomes 0, -1
		/// becomes 1 and 1 becomes 2; a plain varint would spend ten bytes on any negative id.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
		public long applicationComponentNodeId
		{
			get
			{
				return _applicationComponentNodeId ?? default(long);
			}
			set
			{
				_applicationComponentNodeId = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool applicationComponentNodeIdSpecified
		{
			get
			{
				return _applicationComponentNodeId != null;
			}
			set
			{
				if (value == (_applicationComponentNodeId == null))
				{
					// The cast gives both branches of the conditional the type long?; turning
					// presence on stores 0, the getter's fallback.
					_applicationComponentNodeId = value ? applicationComponentNodeId : (long?)null;
				}
			}
		}
		private bool ShouldSerializeapplicationComponentNodeId()
		{
			return applicationComponentNodeIdSpecified;
		}
		private void ResetapplicationComponentNodeId()
		{
			applicationComponentNodeIdSpecified = false;
		}
		
		/// <summary>
		/// Repeated field with no setter: the list is created with the object and never replaced,
		/// so deserialized entries are appended to it and callers change it in place.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, Name="properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<global::alvirel.pb.Common.NameValuePair> properties
		{
			get
			{
				return _properties;
			}
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="status", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string status
		{
			get
			{
				return _status ?? "";
			}
			set
			{
				_status = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool statusSpecified
		{
			get
			{
				return _status != null;
			}
			set
			{
				if (value == (_status == null))
				{
					_status = value ? status : null;
				}
			}
		}
		private bool ShouldSerializestatus()
		{
			return statusSpecified;
		}
		private void Resetstatus()
		{
			statusSpecified = false;
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="startTime", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
		public long startTime
		{
			get
			{
				return _startTime ?? default(long);
			}
			set
			{
				_startTime = value;
			}
		}
		/// <summary>
		/// Read-only presence flag with no Reset or ShouldSerialize hook, so once startTime is
		/// assigned, even to 0, it stays present for this instance.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool startTimeSpecified
		{
			get
			{
				return _startTime != null;
			}
		}
		
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="description", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string description
		{
			get
			{
				return _description ?? "";
			}
			set
			{
				_description = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool descriptionSpecified
		{
			get
			{
				return _description != null;
			}
			set
			{
				if (value == (_description == null))
				{
					_description = value ? this.description: null;
				}
			}
		}
		private bool ShouldSerializedescription()
		{
			return descriptionSpecified;
		}
		private void Resetdescription()
		{
			descriptionSpecified = false;
		}
		private APersistentObject _parent;
		private string _operationName;
		private EntityDefinition _affectedEntity;
		private long? _applicationComponentNodeId;
		/// <summary>
		/// Created eagerly so properties never returns null, even for a message read with no
		/// entries.
		/// </summary>
		private readonly List<NameValuePair> _properties = new List<NameValuePair>();
		private string _status;
		private long? _startTime;
		private string _description;
		/// <summary>
		/// Holds unknown wire fields, created lazily by GetExtensionObject when createIfMissing is
		/// true, so they can be written back unchanged.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
