/*
 * Protobuf-net message for a stack trace record holding an id (tag 2), a name (tag 3) and an
 * exception message (tag 4). Each value lives in a nullable backing field, so absence is kept
 * apart from 0 or an empty string. The getters return those defaults when a value is absent, the
 * HasX properties read and toggle presence, and the private IsXSet and ClearX helpers route
 * through them.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ProtoBuf;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, ProtoContract(Name="StackTrace")]
	internal class StackTrace : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// A null backing field means the id has not been assigned on this instance.
		/// </summary>
		private long? _applicationDiagnosticDataId;
		private string _applicationDiagnosticDataName;
		private string _exceptionMessage;
		private IExtension extensionObject;

		[ProtoMember(2, IsRequired=false, Name="applicationDiagnosticDataId", DataFormat=DataFormat.TwosComplement)]
		public long ApplicationDiagnosticDataId
		{
			get
			{
				return this._applicationDiagnosticDataId ?? 0L;
			}
			set
			{
				// Assigning any value, 0 included, marks the id present.
				this._applicationDiagnosticDataId = new long?(value);
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasApplicationDiagnosticDataId
		{
			get
			{
				return this._applicationDiagnosticDataId != null;
			}
			set
			{
				// Toggles only on a change of state: true on an absent id stores 0L, false on a
				// present id drops it, and a matching request leaves the value as it is.
				if (value == (this._applicationDiagnosticDataId == null))
				{
					this._applicationDiagnosticDataId = (value ? new long?(this.ApplicationDiagnosticDataId) : null);
				}
			}
		}
		private bool IsApplicationDiagnosticDataIdSet()
		{
			return this.HasApplicationDiagnosticDataId;
		}
		private void ClearApplicationDiagnosticDataId()
		{
			this.HasApplicationDiagnosticDataId = false;
		}
		[ProtoMember(3, IsRequired=false, Name="applicationDiagnosticDataName", DataFormat=DataFormat.Default)]
		public string ApplicationDiagnosticDataName
		{
			get
			{
				return this._applicationDiagnosticDataName ?? "";
			}
			set
			{
				this._applicationDiagnosticDataName = value;
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasApplicationDiagnosticDataName
		{
			get
			{
				return this._applicationDiagnosticDataName != null;
			}
			set
			{
				// True on an absent name stores "", making the field present but empty; false
				// nulls it.
				if (value == (this._applicationDiagnosticDataName == null))
				{
					this._applicationDiagnosticDataName = (value ? this.ApplicationDiagnosticDataName : null);
				}
			}
		}
		private bool IsApplicationDiagnosticDataNameSet()
		{
			return this.HasApplicationDiagnosticDataName;
		}
		private void ClearApplicationDiagnosticDataName()
		{
			this.HasApplicationDiagnosticDataName = false;
		}
		[ProtoMember(4, IsRequired=false, Name="exceptionMessage", DataFormat=DataFormat.Default)]
		public string ExceptionMessage
		{
			get
			{
				return this._exceptionMessage ?? "";
			}
			set
			{
				this._exceptionMessage = value;
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasExceptionMessage
		{
			get
			{
				return this._exceptionMessage != null;
			}
			set
			{
				if (value == (this._exceptionMessage == null))
				{
					this._exceptionMessage = (value ? this.ExceptionMessage : null);
				}
			}
		}
		private bool IsExceptionMessageSet()
		{
			return this.HasExceptionMessage;
		}
		private void ClearExceptionMessage()
		{
			// Clearing goes through the HasExceptionMessage setter, which nulls the backing field
			// only if it is currently set.
			this.HasExceptionMessage = false;
		}
		/// <summary>
		/// Creates the extension holder on demand; it keeps unmatched wire fields for later
		/// reserialization.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
