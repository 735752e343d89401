/*
 * Protobuf-net message with two optional string fields, tag 2 and tag 3. Each value sits in a
 * backing string whose null state means absent. The public getters put a computed fallback in
 * place of null. The XmlIgnore'd *Specified flags and the ShouldSerialize/Reset pairs read and
 * control presence for serializers. Unknown fields read from the wire are kept in extensionObject
 * through the IExtensible hook.
 */
using System;
namespace com.ralbevel.ee.dto.pb
{
	[global::ProtoBuf.ProtoContract(Name="ExcludedBT")]
	[global::System.Serializable]
	internal class ExcludedBT : global::ProtoBuf.IExtensible
	{
		public ExcludedBT()
		{
		}
		
		#region global::ProtoBuf.IExtensible Members
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// Extensible.GetExtensionObject creates the store on demand only when createIfMissing
			// is true, so a message with no unknown fields need not carry an extension object.
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		#endregion

		#region Other/private Members
		private string _name;
		private string _entryPointType;

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool NameSpecified
		{ // used to XmlSerializer - not really unused
			get { return _name != null; }
			// Acts only when the requested state differs from the current one. On a fresh object,
			// setting true copies the getter's fallback into _name, so the field becomes present
			// and is serialized. Setting false clears it to null. Repeating the current state
			// changes nothing.
			set { if (value == (_name == null)) _name = value ? this.Name : (string)null; }
		}
		private bool ShouldSerializeName() { return NameSpecified; }
		private void ResetName() { NameSpecified = false; }

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool EntryPointTypeSpecified
		{ // used to XmlSerializer - not really unused
			get { return _entryPointType != null; }
			set { if (value == (_entryPointType == null)) _entryPointType = value ? this.EntryPointType : (string)null; }
		}
		private bool ShouldSerializeEntryPointType() { return EntryPointTypeSpecified; }
		private void ResetEntryPointType() { EntryPointTypeSpecified = false; }
		
		#endregion
		private global::ProtoBuf.IExtension extensionObject;
		
		
		#region Properties
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			// An unset name is not read back as null here, so test NameSpecified to tell absent
			// from set.
			get { return _name ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255316, 'a', 2); }
			set { _name = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="entryPointType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string EntryPointType
		{
			get { return _entryPointType ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255326, 'C', 8); }
			set { _entryPointType = value; }
		}
		
		#endregion
	}
	
}
