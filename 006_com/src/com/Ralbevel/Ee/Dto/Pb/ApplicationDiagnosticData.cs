/*
 * Holds one diagnostic entry for an application component as a protobuf-net message with tags 1 to
 * 11: a parent config object, scalar fields, two repeated lists and a raw byte payload. Scalar
 * fields keep nullable or reference backing fields, so a value that was never set can be told
 * apart from an empty string, false or 0. Their getters fall back to those defaults. Most scalars
 * pair with a Specified property, and some also with ShouldSerialize and Reset methods. The two
 * lists are created with the object and can only be filled, never replaced.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"ApplicationDiagnosticData")]
	[global::System.Serializable]
	internal class ApplicationDiagnosticData: global::ProtoBuf.IExtensible {
		/// <summary>
		/// Has no presence flag; a null parent simply means it is absent, which DefaultValue(null)
		/// also declares.
		/// </summary>
		private AAppComponentConfigObject _parent;
		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AAppComponentConfigObject parent {
			get { return _parent; }
			set { _parent = value; }
		}
		private string _summary;
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"summary", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string summary {
			// Returns an empty string when no summary was set, so callers never get null here; use
			// summarySpecified to tell empty from unset.
			get { return _summary ?? ""; }
			set { _summary = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool summarySpecified {
			get { return _summary != null; }
			// Example: summary unset, summarySpecified = true gives value == true, so _summary
			// becomes "" and is now present. Setting true again changes nothing.
			set { if (value == (_summary == null)) _summary = value ? this.summary : null; }
		}

		/// <summary>
		/// Readonly and with no setter, so the list is never null. Reading appends entries into
		/// this same instance, and callers add to it directly.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _metaInfo = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
		[global::ProtoBuf.ProtoMemberAttribute(3, Name=@"metaInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> metaInfo {
			get { return _metaInfo; }
		}

		private string _key;
		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string key {
			get { return _key ?? ""; }
			set { _key = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool keySpecified {
			get { return _key != null; }
			set { if (value == (_key == null)) _key = value ? this.key : null; }
		}
		/// <summary>
		/// Lets protobuf-net skip tag 4 when the key was never set, even though the getter would
		/// report an empty string.
		/// </summary>
		private bool ShouldSerializekey() { return keySpecified; }
		private void ResetKey() { keySpecified = false; }

		private bool? _excluded;
		[global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"excluded", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool excluded {
			get { return _excluded ?? default(bool); }
			set { _excluded = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool excludedSpecified {
			get { return _excluded != null; }
			// Example: _excluded null, excludedSpecified = true stores false as a present value,
			// so tag 5 is then written as false. Setting false clears it back to null.
			set { if (value == (_excluded==null)) _excluded = value ? this.excluded : (bool?)null; }
		}
		private bool ShouldSerializeexcluded() { return excludedSpecified; }
		private void ResetExcluded() { excludedSpecified = false; }

		private long? _applicationComponentNodeId;
		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long applicationComponentNodeId {
			get { return _applicationComponentNodeId ?? default(long); }
			set { _applicationComponentNodeId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool applicationComponentNodeIdSpecified {
			// Getter only: presence turns true once the value setter runs and cannot be cleared
			// through this property.
			get { return _applicationComponentNodeId != null; }
		}

		private bool? _applicationComponentDiagnosticData;
		[global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"applicationComponentDiagnosticData", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool applicationComponentDiagnosticData {
			get { return _applicationComponentDiagnosticData ?? default(bool); }
			set { _applicationComponentDiagnosticData = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool applicationComponentDiagnosticDataSpecified {
			get { return _applicationComponentDiagnosticData != null; }
			set { if (value == (_applicationComponentDiagnosticData==null)) _applicationComponentDiagnosticData = value ? this.applicationComponentDiagnosticData : (bool?)null; }
		}
		private bool ShouldSerializeapplicationComponentDiagnosticData() { return applicationComponentDiagnosticDataSpecified; }
		private void ResetApplicationComponentDiagnosticData() { applicationComponentDiagnosticDataSpecified = false; }

		private long? _createdOn;
		[global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"createdOn", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long createdOn {
			get { return _createdOn ?? default(long); }
			set { _createdOn = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool createdOnSpecified {
			get { return _createdOn != null; }
			// The same presence rule as the other fields: turning the flag on with no value stores
			// 0 as an explicit createdOn.
			set { if (value == (_createdOn==null)) _createdOn = value ? this.createdOn : (long?)null; }
		}
		private bool ShouldSerializecreatedOn() { return createdOnSpecified; }
		private void ResetCreatedOn() { createdOnSpecified = false; }

		private string _diagnosticType;
		[global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"diagnosticType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string diagnosticType {
			get { return _diagnosticType ?? ""; }
			set { _diagnosticType = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool diagnosticTypeSpecified {
			get { return _diagnosticType != null; }
			set { if (value == (_diagnosticType == null)) _diagnosticType = value ? this.diagnosticType : null; }
		}
		private bool ShouldSerializediagnosticType() { return diagnosticTypeSpecified; }
		private void ResetDiagnosticType() { diagnosticTypeSpecified = false; }

		/// <summary>
		/// A repeated message field under tag 10. Like metaInfo, it is built empty with the object,
		/// and deserialization adds to it rather than replacing it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.EntityDefinition> _configEntities = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.EntityDefinition>();
		[global::ProtoBuf.ProtoMemberAttribute(10, Name=@"configEntities", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.EntityDefinition> configEntities {
			get { return _configEntities; }
		}

		private byte[] _details;
		[global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"details", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public byte[] details {
			// Unlike the string fields, there is no fallback, so the getter returns null when no
			// payload was set.
			get { return _details; }
			set { _details = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool detailsSpecified {
			// Read-only. Presence follows the array reference, so assigning null to details is the
			// only way to clear it.
			get { return _details != null; }
		}

		/// <summary>
		/// Keeps unknown fields from incoming data so they survive being written out again. It is
		/// created only when createIfMissing is true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
