/*
 * Defines a protobuf-net message about exit-call backend resolution: an optional configuration
 * timestamp, an optional flag, an optional ExitCallInfo sub-message and four repeated fields of
 * IDs and flags. The timestamp and flag use nullable backing fields with Specified,
 * ShouldSerialize and Reset members, so unset stays distinct from 0 or false when serialized. The
 * lists are created once and exposed as get-only references, so deserialization and callers fill
 * them in place rather than replacing them.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[ProtoContract(Name = "AppAgentExitCallInfo")]
	internal class AppAgentExitCallInfo : IExtensible
	{
		private long? _configurationTimestamp = null;

		/// <summary>
		/// Repeated field 3 of signed IDs. ZigZag keeps negatives short: -3 is written as 5, where
		/// a plain varint would take ten bytes.
		/// </summary>
		private readonly List<long> _exitCallBackendIdsToResolveToComponent = new List<long>();

		/// <summary>
		/// Repeated bools, each written as a varint 0 or 1.
		/// </summary>
		private readonly List<bool> _exitCallBackendIdsHistoricalState = new List<bool>();

		private bool? _fullBackendResolutionMapResponse = null;

		private readonly List<long> _resolvedBackendComponentIds = new List<long>();

		private readonly List<long> _agentSelfResolutionBackendIds = new List<long>();

		private ExitCallInfo _exitCallInfo = null;

		private IExtension extensionObject;

		[ProtoMember(2, IsRequired = false, Name = "configurationTimestamp", DataFormat = DataFormat.ZigZag)]
		public long ConfigurationTimestamp
		{
			get
			{
				return (this._configurationTimestamp == null) ? 0L : this._configurationTimestamp.GetValueOrDefault();
			}
			set
			{
				this._configurationTimestamp = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool ConfigurationTimestampSpecified
		{
			get
			{
				return this._configurationTimestamp != null;
			}
			set
			{
				// Same presence toggle as the other Specified setters. Switching a null field to
				// true stores the getter's 0 as an explicit value; switching a set field to false
				// clears it.
				if (value == (this._configurationTimestamp == null))
				{
					this._configurationTimestamp = ((!value) ? null : new long?(this.ConfigurationTimestamp));
				}
			}
		}

		private bool ShouldSerializeConfigurationTimestamp()
		{
			return this.ConfigurationTimestampSpecified;
		}

		private void ResetConfigurationTimestamp()
		{
			this.ConfigurationTimestampSpecified = false;
		}

		[ProtoMember(3, Name = "exitCallBackendIdsToResolveToComponent", DataFormat = DataFormat.ZigZag)]
		public List<long> ExitCallBackendIdsToResolveToComponent
		{
			get
			{
				return this._exitCallBackendIdsToResolveToComponent;
			}
		}

		[ProtoMember(4, Name = "exitCallBackendIdsHistoricalState", DataFormat = DataFormat.Default)]
		public List<bool> ExitCallBackendIdsHistoricalState
		{
			get
			{
				return this._exitCallBackendIdsHistoricalState;
			}
		}

		[ProtoMember(5, IsRequired = false, Name = "fullBackendResolutionMapResponse", DataFormat = DataFormat.Default)]
		public bool FullBackendResolutionMapResponse
		{
			get
			{
				// Unset reads as false, so only FullBackendResolutionMapResponseSpecified tells an
				// absent flag from an explicit false.
				return (this._fullBackendResolutionMapResponse == null) ? false : this._fullBackendResolutionMapResponse.GetValueOrDefault();
			}
			set
			{
				this._fullBackendResolutionMapResponse = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool FullBackendResolutionMapResponseSpecified
		{
			get
			{
				return this._fullBackendResolutionMapResponse != null;
			}
			set
			{
				if (value == (this._fullBackendResolutionMapResponse == null))
				{
					this._fullBackendResolutionMapResponse = ((!value) ? null : new bool?(this.FullBackendResolutionMapResponse));
				}
			}
		}

		private bool ShouldSerializeFullBackendResolutionMapResponse()
		{
			return this.FullBackendResolutionMapResponseSpecified;
		}

		private void ResetFullBackendResolutionMapResponse()
		{
			this.FullBackendResolutionMapResponseSpecified = false;
		}

		[ProtoMember(6, Name = "resolvedBackendComponentIds", DataFormat = DataFormat.ZigZag)]
		public List<long> ResolvedBackendComponentIds
		{
			get
			{
				return this._resolvedBackendComponentIds;
			}
		}

		[ProtoMember(7, Name = "agentSelfResolutionBackendIds", DataFormat = DataFormat.ZigZag)]
		public List<long> AgentSelfResolutionBackendIds
		{
			get
			{
				return this._agentSelfResolutionBackendIds;
			}
		}

		/// <summary>
		/// Null means field 8 is omitted; a non-null value is written as a nested message.
		/// </summary>
		[ProtoMember(8, IsRequired = false, Name = "exitCallInfo", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ExitCallInfo ExitCallInfo
		{
			get
			{
				return this._exitCallInfo;
			}
			set
			{
				this._exitCallInfo = value;
			}
		}

		/// <summary>
		/// Gives the lazily created store for fields outside this contract, which is kept across a
		/// read and rewrite.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
