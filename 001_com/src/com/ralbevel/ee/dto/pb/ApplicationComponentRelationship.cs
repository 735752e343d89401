/*
 * Defines a protobuf-net message linking two application components by id, carried at wire fields
 * 2 and 3. Each id sits in a nullable field so the message can tell unset from 0. The getters
 * return 0 while an id is unset, and the Specified flags with ShouldSerialize/Reset hooks let
 * serializers skip ids never assigned.
 */
using System;
using global::ProtoBuf;
using global::alvirel.pb.Common;
using global::System.ComponentModel;
using global::System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ApplicationComponentRelationship")]
	internal class ApplicationComponentRelationship : global::ProtoBuf.IExtensible
	{
		
		/// <summary>
		/// ZigZag keeps negative ids short on the wire: -2 is written as 3 and 2 as 4.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="component1Id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
		public long component1Id
		{
			get
			{
				return _component1Id ?? default(long);
			}
			set
			{
				_component1Id = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool component1IdSpecified
		{
			get
			{
				return _component1Id != null;
			}
			set
			{
				// Changes state only when asked for the opposite of the current one; turning
				// presence on stores 0, turning it off stores null.
				if (value == (_component1Id == null))
				{
					_component1Id = value ? component1Id : (long?)null;
				}
			}
		}
		private bool ShouldSerializecomponent1Id()
		{
			return component1IdSpecified;
		}
		private void Resetcomponent1Id()
		{
			component1IdSpecified = false;
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="component2Id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
		public long component2Id
		{
			get
			{
				return _component2Id ?? default(long);
			}
			set
			{
				_component2Id = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool component2IdSpecified
		{
			get
			{
				return _component2Id != null;
			}
			set
			{
				if (value == (_component2Id == null))
				{
					_component2Id = value ? this.component2Id : (long?)null;
				}
			}
		}
		private bool ShouldSerializecomponent2Id()
		{
			return component2IdSpecified;
		}
		private void Resetcomponent2Id()
		{
			component2IdSpecified = false;
		}
		private long? _component1Id;
		private long? _component2Id;
		/// <summary>
		/// Keeps any wire fields this contract does not map, including field 1, so they can be
		/// written back.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
