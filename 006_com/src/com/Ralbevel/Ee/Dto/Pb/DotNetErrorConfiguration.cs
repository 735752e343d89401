/*
 * Holds an optional parent ErrorConfiguration and four optional switches as a Protocol Buffers
 * message with field numbers 1 to 5. Each switch is stored as a nullable bool, so a switch never
 * set stays distinct from one set to false. The getter reports false when unset, the setter marks
 * the switch set, and the paired Specified property, ShouldSerialize method and Reset method let
 * the serializer write only switches that were set. Fields read from the wire that this contract
 * does not declare are held in an extension object.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[ProtoContract(Name="DotNetErrorConfiguration")]
	[Serializable]
	internal class DotNetErrorConfiguration : IExtensible
	{
		/// <summary>
		/// Field 1; when null it is left out, in line with the DefaultValue(null) on the property.
		/// </summary>
		private ErrorConfiguration _parent;

		/// <summary>
		/// Null means the switch was never set; the other three switch fields follow the same rule.
		/// </summary>
		private bool? _disableSystemTrace;

		private bool? _disableEventLog;

		private bool? _disableNLog;

		private bool? _disableLog4NetLogging;

		private IExtension extensionObject;

		[DefaultValue(null)]
		[ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
		public ErrorConfiguration parent
		{
			get
			{
				return this._parent;
			}
			set
			{
				this._parent = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="disableSystemTrace", DataFormat=DataFormat.Default)]
		public bool disableSystemTrace
		{
			get
			{
				bool? flag = this._disableSystemTrace;
				// An unset switch reads as false, so this getter cannot tell unset from an
				// explicit false; disableSystemTraceSpecified makes that distinction.
				if (!flag.HasValue)
				{
					return false;
				}
				return flag.GetValueOrDefault();
			}
			set
			{
				// Any assignment, even false, marks the field as set, so it will be serialized.
				this._disableSystemTrace = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool disableSystemTraceSpecified
		{
			get
			{
				return this._disableSystemTrace.HasValue;
			}
			set
			{
				// Setting true keeps the current value, and an unset field becomes a stored false;
				// setting false clears it back to null. For example, on an unset field, Specified
				// = true leaves a stored false and Specified then reads true.
				this._disableSystemTrace = (!value ? null : new bool?(this.disableSystemTrace));
			}
		}

		/// <summary>
		/// Matched by name through the ShouldSerialize convention; returning false keeps field 2
		/// out of the output.
		/// </summary>
		private bool ShouldSerializedisableSystemTrace()
		{
			return this.disableSystemTraceSpecified;
		}

		/// <summary>
		/// Clears the switch back to unset through the Specified setter.
		/// </summary>
		private void ResetdisableSystemTrace()
		{
			this.disableSystemTraceSpecified = false;
		}

		[ProtoMember(3, IsRequired=false, Name="disableEventLog", DataFormat=DataFormat.Default)]
		public bool disableEventLog
		{
			get
			{
				bool? flag = this._disableEventLog;
				if (!flag.HasValue)
				{
					return false;
				}
				return flag.GetValueOrDefault();
			}
			set
			{
				this._disableEventLog = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool disableEventLogSpecified
		{
			get
			{
				return this._disableEventLog.HasValue;
			}
			set
			{
				this._disableEventLog = (!value ? null : new bool?(this.disableEventLog));
			}
		}

		private bool ShouldSerializedisableEventLog()
		{
			return this.disableEventLogSpecified;
		}

		private void ResetdisableEventLog()
		{
			this.disableEventLogSpecified = false;
		}

		[ProtoMember(4, IsRequired=false, Name="disableNLog", DataFormat=DataFormat.Default)]
		public bool disableNLog
		{
			get
			{
				bool? flag = this._disableNLog;
				if (!flag.HasValue)
				{
					return false;
				}
				return flag.GetValueOrDefault();
			}
			set
			{
				this._disableNLog = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool disableNLogSpecified
		{
			get
			{
				return this._disableNLog.HasValue;
			}
			set
			{
				this._disableNLog = (!value ? null : new bool?(this.disableNLog));
			}
		}

		private bool ShouldSerializedisableNLog()
		{
			return this.disableNLogSpecified;
		}

		private void ResetdisableNLog()
		{
			this.disableNLogSpecified = false;
		}

		[ProtoMember(5, IsRequired=false, Name="disableLog4NetLogging", DataFormat=DataFormat.Default)]
		public bool disableLog4NetLogging
		{
			get
			{
				bool? flag = this._disableLog4NetLogging;
				if (!flag.HasValue)
				{
					return false;
				}
				return flag.GetValueOrDefault();
			}
			set
			{
				this._disableLog4NetLogging = new bool?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool disableLog4NetLoggingSpecified
		{
			get
			{
				return this._disableLog4NetLogging.HasValue;
			}
			set
			{
				// As with the other switches, setting true on an unset field stores false rather
				// than true.
				this._disableLog4NetLogging = (!value ? null : new bool?(this.disableLog4NetLogging));
			}
		}

		private bool ShouldSerializedisableLog4NetLogging()
		{
			return this.disableLog4NetLoggingSpecified;
		}

		private void ResetdisableLog4NetLogging()
		{
			this.disableLog4NetLoggingSpecified = false;
		}

		/// <summary>
		/// With createIfMissing true, the store is created in extensionObject on the first call and
		/// the same one is reused after that.
		/// </summary>
		IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
