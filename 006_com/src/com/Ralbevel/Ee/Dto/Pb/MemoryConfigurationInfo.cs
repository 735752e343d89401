/*
 * Protobuf-net message that bundles an optional timestamp (tag 2), an optional MemoryConfiguration
 * sub-message (tag 3) and a repeated list of InstanceTrackerConfiguration (tag 4). The timestamp
 * uses the nullable-long presence pattern with TimestampSpecified and its ShouldSerialize/Reset
 * pair. The sub-message is an auto-property whose null state means absent. The list is created
 * once and never replaced. Unknown fields are held in extensionObject.
 */
using System;
namespace com.ralbevel.ee.dto.pb
{
	[global::ProtoBuf.ProtoContract(Name="MemoryConfigurationInfo")]
	[global::System.Serializable]
	internal class MemoryConfigurationInfo : global::ProtoBuf.IExtensible
	{
		public MemoryConfigurationInfo()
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
			// Setting true on an unset timestamp stores 0, and setting false clears it. Repeating
			// the current state does nothing.
			set { if (value == (_timestamp == null)) _timestamp = value ? (long?)this.Timestamp : null; }
		}
		private bool ShouldSerializeTimestamp() { return TimestampSpecified; }
		private void ResetTimestamp() { TimestampSpecified = false; }
		
		#endregion
		private global::ProtoBuf.IExtension extensionObject;
		
		
		#region Properties
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long Timestamp
		{
			get { return _timestamp ?? 0L; }
			set { _timestamp = value; }
		}
		
		/// <summary>
		/// Auto-property with no Specified flag, so leaving it null keeps tag 3 out of the output.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="memoryConfiguration", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(default(global::com.ralbevel.ee.dto.pb.MemoryConfiguration))]
		public global::com.ralbevel.ee.dto.pb.MemoryConfiguration MemoryConfiguration { get; set; }
		
		/// <summary>
		/// Readonly and never null. It has no setter, so fill it in place. An empty list emits no
		/// tag 4 entries.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InstanceTrackerConfiguration> _instanceTrackerConfigs = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InstanceTrackerConfiguration>();
		[global::ProtoBuf.ProtoMember(4, Name="instanceTrackerConfigs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InstanceTrackerConfiguration> InstanceTrackerConfigs
		{
			get { return _instanceTrackerConfigs; }
		}
		#endregion
	}
}
