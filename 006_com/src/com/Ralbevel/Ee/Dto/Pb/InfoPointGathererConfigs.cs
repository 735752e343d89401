/*
 * Protobuf-net message that pairs an optional 64-bit timestamp (tag 2) with a repeated list of
 * InfoPointGathererConfig (tag 3). The timestamp is kept in a nullable long, so absent can be told
 * apart from zero. TimestampSpecified and the ShouldSerialize/Reset pair read and clear that
 * state. The list is created once and filled in place.
 */
using System;
namespace com.ralbevel.ee.dto.pb
{
	[global::ProtoBuf.ProtoContract(Name="InfoPointGathererConfigs")]
	[global::System.Serializable]
	internal class InfoPointGathererConfigs : global::ProtoBuf.IExtensible
	{
		public InfoPointGathererConfigs()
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
			// Setting true on an unset object stores Timestamp's fallback of 0, so 0 is then
			// written explicitly. Setting false drops it back to null.
			set { if (value == (_timestamp == null)) _timestamp = value ? (long?)this.Timestamp : null; }
		}
		private bool ShouldSerializeTimestamp() { return TimestampSpecified; }
		private void ResetTimestamp() { TimestampSpecified = false; }
		
		#endregion
		private global::ProtoBuf.IExtension extensionObject;
		
		
		#region Properties
		/// <summary>
		/// TwosComplement writes a plain varint, so a negative timestamp costs ten bytes on the
		/// wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long Timestamp
		{
			// Reads 0 when unset. Assigning 0 still marks the field present.
			get { return _timestamp ?? 0L; }
			set { _timestamp = value; }
		}
		
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InfoPointGathererConfig> _infoPointGathererConfigs = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InfoPointGathererConfig>();
		[global::ProtoBuf.ProtoMember(3, Name="infoPointGathererConfigs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InfoPointGathererConfig> InfoPointGathererConfigList
		{
			get { return _infoPointGathererConfigs; }
		}
		#endregion
	}
	
}
