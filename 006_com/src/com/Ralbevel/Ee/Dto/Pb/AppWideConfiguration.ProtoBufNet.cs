/*
 * Holds application-wide settings as a protobuf-net message: a timestamp plus seven nested message
 * fields numbered 3 through 9, each of which is null when absent. The timestamp is stored in a
 * nullable backing field, so an absent value can be told apart from an explicit zero. Its
 * Specified property, ShouldSerialize method and Reset method all read or write that one field.
 * Fields the contract does not declare are kept in an extension object reached through the
 * IExtensible interface, so they can be carried through a read and a rewrite.
 */
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name="AppWideConfiguration")]
    internal class AppWideConfiguration : ProtoBuf.IExtensible {
        /// <summary>
        /// Null means the timestamp was never set or was not present on the wire; any assigned
        /// value, including 0, makes it count as present.
        /// </summary>
        private long? _applicationConfigurationTimestamp;
        private com.ralbevel.ee.dto.pb.DotNetErrorConfiguration _errorConfiguration;
        /// <summary>
        /// This and the other Entries-typed fields share a type, but each has its own field number,
        /// so they are written and read as separate entries on the wire.
        /// </summary>
        private com.ralbevel.ee.rest.controller.proto.request.Entries _tierVsTransactionMonitoringService;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _tierVsBTExcludeConfiguration;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _tierVsCustomExitPointDefinitions;
        private com.ralbevel.ee.dto.pb.ProtocolBufferDataGathererConfigs _dataGathererConfigurations;
        private com.ralbevel.ee.dto.pb.InfoPointGathererConfigs _infoPointGathererConfigurations;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _tierVsServiceEndpointDefinitionsWrapper;
        /// <summary>
        /// Created lazily by GetExtensionObject below; stays null until the serializer or a caller
        /// asks for it with createIfMissing true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public AppWideConfiguration() {
        }
        /// <summary>
        /// Field "applicationConfigurationTimestamp", field number 2
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired=false, Name="applicationConfigurationTimestamp", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public long applicationConfigurationTimestamp {
            get {
                // Returns 0 when nothing is stored, so a reader cannot tell an absent timestamp
                // from an explicit 0 through this getter;
                // applicationConfigurationTimestampSpecified answers that.
                return _applicationConfigurationTimestamp ?? default(long);
            }
            set {
                // Any assignment, even 0, marks the field as present and so causes it to be
                // written.
                _applicationConfigurationTimestamp = value;
            }
        }
        /// <summary>
        /// xmlSerializerShouldSerializeField
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool applicationConfigurationTimestampSpecified {
            get {
                return _applicationConfigurationTimestamp != null;
            }
            // Acts only when the requested state differs from the current one. Setting true while
            // null stores the current getter value, which is 0, and setting false while a value is
            // stored clears it to null. Setting true while 5 is stored leaves 5 in place.
            set { if (value == (_applicationConfigurationTimestamp == null)) _applicationConfigurationTimestamp = value ? applicationConfigurationTimestamp : (long?)null; }
        }
        /// <summary>
        /// ShouldSerialize and Reset follow the naming patterns that serializers and component
        /// tooling look up by reflection. Here they let an unset timestamp be skipped on output and
        /// let a reset return it to the unset state.
        /// </summary>
        private bool ShouldSerializeapplicationConfigurationTimestamp() { return applicationConfigurationTimestampSpecified; }
        private void ResetapplicationConfigurationTimestamp() { applicationConfigurationTimestampSpecified = false; }
    
        /// <summary>
        /// Field "errorConfiguration", field number 3
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired=false, Name="errorConfiguration", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.DotNetErrorConfiguration errorConfiguration {
            // Nested message fields have no Specified companion: null is the absent state, and the
            // DefaultValue(null) attribute marks null as the default.
            get {
                return _errorConfiguration;
            }
            set {
                _errorConfiguration = value;
            }
        }
    
        /// <summary>
        /// Field "tierVsTransactionMonitoringService", field number 4
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired=false, Name="tierVsTransactionMonitoringService", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries tierVsTransactionMonitoringService {
            get {
                return _tierVsTransactionMonitoringService;
            }
            set {
                _tierVsTransactionMonitoringService = value;
            }
        }
    
        /// <summary>
        /// Field "tierVsBTExcludeConfiguration", field number 5
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired=false, Name="tierVsBTExcludeConfiguration", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries tierVsBTExcludeConfiguration {
            get {
                return _tierVsBTExcludeConfiguration;
            }
            set {
                _tierVsBTExcludeConfiguration = value;
            }
        }
    
        /// <summary>
        /// Field "tierVsCustomExitPointDefinitions", field number 6
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired=false, Name="tierVsCustomExitPointDefinitions", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries tierVsCustomExitPointDefinitions {
            get {
                return _tierVsCustomExitPointDefinitions;
            }
            set {
                _tierVsCustomExitPointDefinitions = value;
            }
        }
    
        /// <summary>
        /// Field "dataGathererConfigurations", field number 7
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired=false, Name="dataGathererConfigurations", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.ProtocolBufferDataGathererConfigs dataGathererConfigurations {
            get {
                return _dataGathererConfigurations;
            }
            set {
                _dataGathererConfigurations = value;
            }
        }
    
        /// <summary>
        /// Field "infoPointGathererConfigurations", field number 8
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired=false, Name="infoPointGathererConfigurations", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.InfoPointGathererConfigs infoPointGathererConfigurations {
            get {
                return _infoPointGathererConfigurations;
            }
            set {
                _infoPointGathererConfigurations = value;
            }
        }
    
        /// <summary>
        /// Field "tierVsServiceEndpointDefinitionsWrapper", field number 9
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired=false, Name="tierVsServiceEndpointDefinitionsWrapper", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries tierVsServiceEndpointDefinitionsWrapper {
            get {
                return _tierVsServiceEndpointDefinitionsWrapper;
            }
            set {
                _tierVsServiceEndpointDefinitionsWrapper = value;
            }
        }
            /// <summary>
            /// Passes the field by reference so the helper can create and store the extension
            /// buffer on first use when createIfMissing is true; with false it may return null.
            /// </summary>
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
    }
}
