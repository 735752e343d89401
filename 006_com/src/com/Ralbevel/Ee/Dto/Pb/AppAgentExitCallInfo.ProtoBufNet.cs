/*
 * Defines a protobuf-net message that pairs a configuration timestamp and a full-map flag with
 * four repeated lists of ids and a nested ExitCallInfo, using tags 2 to 8. The two scalars use
 * nullable backing fields with ...Specified properties, so unset differs from 0 or false. The
 * lists are created once, are readonly and have no setters. Callers fill them in place and
 * deserialization appends to them, so they are never null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoContract(Name = "AppAgentExitCallInfo")]
    internal class AppAgentExitCallInfo : IExtensible
    {
        private long? _configurationTimestamp;
        /// <summary>
        /// Nullable so that an unset flag can be told apart from an explicit false.
        /// </summary>
        private bool? _fullBackendResolutionMapResponse;
        private ExitCallInfo _exitCallInfo;
        private IExtension extensionObject;
        /// <summary>
        /// Readonly and created here so the getters never return null. To empty a list, call Clear
        /// on it, because it cannot be replaced.
        /// </summary>
        private readonly List<long> _exitCallBackendIdsToResolveToComponent = new List<long>();
        private readonly List<bool> _exitCallBackendIdsHistoricalState = new List<bool>();
        private readonly List<long> _resolvedBackendComponentIds = new List<long>();
        private readonly List<long> _agentSelfResolutionBackendIds = new List<long>();

        public AppAgentExitCallInfo()
        {
        }

        [ProtoMember(2, IsRequired = false, Name = "configurationTimestamp", DataFormat = DataFormat.TwosComplement)]
        public long configurationTimestamp
        {
            get { return _configurationTimestamp ?? default(long); }
            set { _configurationTimestamp = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool configurationTimestampSpecified
        {
            get { return _configurationTimestamp.HasValue; }
            set
            {
                if (value == !_configurationTimestamp.HasValue)
                {
                    _configurationTimestamp = value ? configurationTimestamp : (long?)null;
                }
            }
        }

        /// <summary>
        /// Not packed, so each id is written as its own tagged varint, and an empty list writes
        /// nothing.
        /// </summary>
        [ProtoMember(3, Name = "exitCallBackendIdsToResolveToComponent", DataFormat = DataFormat.TwosComplement)]
        public List<long> exitCallBackendIdsToResolveToComponent
        {
            get { return _exitCallBackendIdsToResolveToComponent; }
        }

        /// <summary>
        /// Each bool is written as a tagged varint of 0 or 1, one entry per element.
        /// </summary>
        [ProtoMember(4, Name = "exitCallBackendIdsHistoricalState", DataFormat = DataFormat.Default)]
        public List<bool> exitCallBackendIdsHistoricalState
        {
            get { return _exitCallBackendIdsHistoricalState; }
        }

        [ProtoMember(5, IsRequired = false, Name = "fullBackendResolutionMapResponse", DataFormat = DataFormat.Default)]
        public bool fullBackendResolutionMapResponse
        {
            // Reads false when unset, so check fullBackendResolutionMapResponseSpecified to tell
            // absent from false.
            get { return _fullBackendResolutionMapResponse ?? default(bool); }
            set { _fullBackendResolutionMapResponse = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool fullBackendResolutionMapResponseSpecified
        {
            get { return _fullBackendResolutionMapResponse.HasValue; }
            set
            {
                // Setting true while unset stores false, the getter's default. Setting false while
                // set clears the field to null.
                if (value == !_fullBackendResolutionMapResponse.HasValue)
                {
                    _fullBackendResolutionMapResponse = value ? fullBackendResolutionMapResponse : (bool?)null;
                }
            }
        }

        /// <summary>
        /// Lets protobuf-net skip the flag when it was never set, while an explicit false is still
        /// written.
        /// </summary>
        private bool ShouldSerializefullBackendResolutionMapResponse()
        {
            return fullBackendResolutionMapResponseSpecified;
        }

        private void ResetfullBackendResolutionMapResponse()
        {
            fullBackendResolutionMapResponseSpecified = false;
        }

        [ProtoMember(6, Name = "resolvedBackendComponentIds", DataFormat = DataFormat.TwosComplement)]
        public List<long> resolvedBackendComponentIds
        {
            get { return _resolvedBackendComponentIds; }
        }

        [ProtoMember(7, Name = "agentSelfResolutionBackendIds", DataFormat = DataFormat.TwosComplement)]
        public List<long> agentSelfResolutionBackendIds
        {
            get { return _agentSelfResolutionBackendIds; }
        }

        /// <summary>
        /// A null reference leaves the nested message out of the output.
        /// </summary>
        [DefaultValue(null)]
        [ProtoMember(8, IsRequired = false, Name = "exitCallInfo", DataFormat = DataFormat.Default)]
        public ExitCallInfo exitCallInfo
        {
            get { return _exitCallInfo; }
            set { _exitCallInfo = value; }
        }

        /// <summary>
        /// Retains unrecognised wire fields across a read and a rewrite.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
