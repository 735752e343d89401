/*
 * Holds a backend discovery configuration message for protobuf-net: a parent config object,
 * repeated discovery conditions and identity options, optional flags, a priority and exit point
 * type strings. Each scalar sits in a nullable field, so whether it was set is tracked apart from
 * its value. Getters show an absent value as false, 0 or "", and the __isset properties and Unset
 * methods read or clear that presence. ShouldSerialize methods let protobuf-net skip members that
 * were never set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
	[ProtoContract(Name = "BackendDiscoveryConfig")]
	[Serializable]
	internal class BackendDiscoveryConfig : IExtensible
	{
		private ASubHierarchicalConfigObject _parent;

		/// <summary>
		/// Read-only and without a setter, so deserialization and callers work on this one list
		/// instance: add or clear items rather than expecting to replace it.
		/// </summary>
		private readonly List<BackendDiscoveryCondition> _discoveryConditions = new List<BackendDiscoveryCondition>();

		private readonly List<BackendIdentityOption> _identityOptions = new List<BackendIdentityOption>();

		private bool? _discoveryEnabled;

		private bool? _correlationEnabled;

		private bool? _supportsCorrelation;

		private int? _priority;

		private string _exitPointType;

		private string _exitPointSubType;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired = false, Name = "parent", DataFormat = DataFormat.Default)]
		[DefaultValue((string)null)]
		public ASubHierarchicalConfigObject Parent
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

		[ProtoMember(2, Name = "discoveryConditions", DataFormat = DataFormat.Default)]
		public List<BackendDiscoveryCondition> DiscoveryConditions
		{
			get
			{
				return _discoveryConditions;
			}
		}

		[ProtoMember(3, Name = "identityOptions", DataFormat = DataFormat.Default)]
		public List<BackendIdentityOption> IdentityOptions
		{
			get
			{
				return _identityOptions;
			}
		}

		[ProtoMember(4, IsRequired = false, Name = "discoveryEnabled", DataFormat = DataFormat.Default)]
		public bool DiscoveryEnabled
		{
			get
			{
				// An absent value reads as false; a fresh instance returns false here, and only
				// __isset_DiscoveryEnabled shows that it was never set.
				if (_discoveryEnabled.HasValue)
				{
					return _discoveryEnabled.GetValueOrDefault();
				}
				return false;
			}
			set
			{
				_discoveryEnabled = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool __isset_DiscoveryEnabled
		{
			get
			{
				return _discoveryEnabled.HasValue;
			}
		}

		/// <summary>
		/// protobuf-net finds this method by its name and writes field 4 only when it returns true,
		/// so an explicit false is still sent while an unset flag is left out.
		/// </summary>
		private bool ShouldSerializeDiscoveryEnabled()
		{
			return __isset_DiscoveryEnabled;
		}

		private void UnsetDiscoveryEnabled()
		{
			_discoveryEnabled = null;
		}

		[ProtoMember(5, IsRequired = false, Name = "correlationEnabled", DataFormat = DataFormat.Default)]
		public bool CorrelationEnabled
		{
			get
			{
				if (_correlationEnabled.HasValue)
				{
					return _correlationEnabled.GetValueOrDefault();
				}
				return false;
			}
			set
			{
				_correlationEnabled = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool __isset_CorrelationEnabled
		{
			get
			{
				return _correlationEnabled.HasValue;
			}
			set
			{
				// Setting true keeps the current value, so an absent flag becomes an explicit
				// false; setting false makes it absent again.
				_correlationEnabled = (value ? new bool?(CorrelationEnabled) : null);
			}
		}

		private void UnsetCorrelationEnabled()
		{
			// Goes through the __isset setter, which stores null when given false.
			__isset_CorrelationEnabled = false;
		}

		[ProtoMember(6, IsRequired = false, Name = "supportsCorrelation", DataFormat = DataFormat.Default)]
		public bool SupportsCorrelation
		{
			get
			{
				if (_supportsCorrelation.HasValue)
				{
					return _supportsCorrelation.GetValueOrDefault();
				}
				return false;
			}
			set
			{
				_supportsCorrelation = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool __isset_SupportsCorrelation
		{
			get
			{
				return _supportsCorrelation.HasValue;
			}
			set
			{
				_supportsCorrelation = (value ? new bool?(SupportsCorrelation) : null);
			}
		}

		private bool ShouldSerializeSupportsCorrelation()
		{
			return __isset_SupportsCorrelation;
		}

		private void UnsetSupportsCorrelation()
		{
			__isset_SupportsCorrelation = false;
		}

		/// <summary>
		/// TwosComplement writes a plain varint, so a negative priority such as -1 takes ten bytes
		/// on the wire.
		/// </summary>
		[ProtoMember(7, IsRequired = false, Name = "priority", DataFormat = DataFormat.TwosComplement)]
		public int Priority
		{
			get
			{
				if (_priority.HasValue)
				{
					return _priority.GetValueOrDefault();
				}
				return 0;
			}
			set
			{
				_priority = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool __isset_Priority
		{
			get
			{
				return _priority.HasValue;
			}
			set
			{
				// Setting true on an unset priority stores 0 as an explicit value; setting false
				// clears it.
				_priority = (value ? new int?(Priority) : null);
			}
		}

		[ProtoMember(8, IsRequired = false, Name = "exitPointType", DataFormat = DataFormat.Default)]
		public string ExitPointType
		{
			get
			{
				// An unset exit point type reads as "", which is why ShouldSerializeExitPointType
				// checks the backing field instead of this value.
				return _exitPointType ?? global::System.String.Empty;
			}
			set
			{
				_exitPointType = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool __isset_ExitPointType
		{
			get
			{
				return _exitPointType != null;
			}
		}

		private bool ShouldSerializeExitPointType()
		{
			return __isset_ExitPointType;
		}

		private void UnsetExitPointType()
		{
			_exitPointType = null;
		}

		[ProtoMember(9, IsRequired = false, Name = "exitPointSubType", DataFormat = DataFormat.Default)]
		public string ExitPointSubType
		{
			get
			{
				return _exitPointSubType ?? global::System.String.Empty;
			}
			set
			{
				_exitPointSubType = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool __isset_ExitPointSubType
		{
			get
			{
				return _exitPointSubType != null;
			}
			set
			{
				_exitPointSubType = (value ? ExitPointSubType : null);
			}
		}

		private bool ShouldSerializeExitPointSubType()
		{
			return __isset_ExitPointSubType;
		}

		private void UnsetExitPointSubType()
		{
			__isset_ExitPointSubType = false;
		}

		/// <summary>
		/// Creates the store for unknown fields on first use when createIfMissing is true;
		/// otherwise it returns null until one exists.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
