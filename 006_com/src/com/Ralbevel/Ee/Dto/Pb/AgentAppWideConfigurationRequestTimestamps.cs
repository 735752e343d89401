/*
 * Holds a set of configuration timestamps as a protobuf-net message with tags 2 to 7; no member
 * takes tag 1. The three long timestamps keep nullable backing fields so that "never set" differs
 * from 0. Each public property reads 0 when its field is unset, and the matching ...Specified
 * property reports and toggles whether a value is present. The three Entries members are plain
 * references, where null means absent. Fields read from the wire that match no member are kept in
 * the extension object, so reading and then rewriting a message does not drop them.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using com.ralbevel.ee.rest.controller.proto.request;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoContract(Name = "AgentAppWideConfigurationRequestTimestamps")]
    internal class AgentAppWideConfigurationRequestTimestamps : IExtensible
    {
        /// <summary>
        /// Null means the timestamp was never set. Any assignment through the property, even 0,
        /// makes it present.
        /// </summary>
        private long? _applicationConfigurationTimestamp;
        private Entries _tierVsTransactionConfigTimestamp;
        private Entries _tierVsCustomExitPointDefinitionTimestamp;
        private long? _dataGathererConfigTimestamp;
        private long? _infoPointGathererConfigTimestamp;
        private Entries _tierVsServiceEndpointTimestamp;
        private IExtension extensionObject;

        public AgentAppWideConfigurationRequestTimestamps()
        {
        }

        /// <summary>
        /// TwosComplement writes a plain varint, so a negative value takes ten bytes on the wire.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = "applicationConfigurationTimestamp", DataFormat = DataFormat.TwosComplement)]
        public long applicationConfigurationTimestamp
        {
            // Reads 0 when unset, so a caller that must tell 0 apart from absent has to check
            // applicationConfigurationTimestampSpecified.
            get { return _applicationConfigurationTimestamp ?? default(long); }
            set { _applicationConfigurationTimestamp = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool applicationConfigurationTimestampSpecified
        {
            get { return _applicationConfigurationTimestamp.HasValue; }
            set
            {
                // Acts only when the requested state differs from the current one. Setting true
                // while unset stores 0, the getter's default. Setting false while set clears the
                // field to null. Repeating the current state changes nothing.
                if (value == !_applicationConfigurationTimestamp.HasValue)
                {
                    _applicationConfigurationTimestamp = value ? applicationConfigurationTimestamp : (long?)null;
                }
            }
        }

        /// <summary>
        /// A null reference leaves this field out of the written message.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = "tierVsTransactionConfigTimestamp", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Entries tierVsTransactionConfigTimestamp
        {
            get { return _tierVsTransactionConfigTimestamp; }
            set { _tierVsTransactionConfigTimestamp = value; }
        }

        [DefaultValue(null)]
        [ProtoMember(4, IsRequired = false, Name = "tierVsCustomExitPointDefinitionTimestamp", DataFormat = DataFormat.Default)]
        public Entries tierVsCustomExitPointDefinitionTimestamp
        {
            get { return _tierVsCustomExitPointDefinitionTimestamp; }
            set { _tierVsCustomExitPointDefinitionTimestamp = value; }
        }

        /// <summary>
        /// Has the same presence rules as applicationConfigurationTimestamp, and adds the
        /// ShouldSerialize and Reset pair below.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = "dataGathererConfigTimestamp", DataFormat = DataFormat.TwosComplement)]
        public long dataGathererConfigTimestamp
        {
            get { return _dataGathererConfigTimestamp ?? default(long); }
            set { _dataGathererConfigTimestamp = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool dataGathererConfigTimestampSpecified
        {
            get { return _dataGathererConfigTimestamp.HasValue; }
            set
            {
                if (value == !_dataGathererConfigTimestamp.HasValue)
                {
                    _dataGathererConfigTimestamp = value ? dataGathererConfigTimestamp : (long?)null;
                }
            }
        }

        /// <summary>
        /// protobuf-net finds this method by its name and writes the timestamp only when it is
        /// present.
        /// </summary>
        private bool ShouldSerializedataGathererConfigTimestamp()
        {
            return dataGathererConfigTimestampSpecified;
        }

        /// <summary>
        /// Clears through the Specified setter, which returns the field to null rather than to 0.
        /// </summary>
        private void ResetdataGathererConfigTimestamp()
        {
            dataGathererConfigTimestampSpecified = false;
        }

        [ProtoMember(6, IsRequired = false, Name = "infoPointGathererConfigTimestamp", DataFormat = DataFormat.TwosComplement)]
        public long infoPointGathererConfigTimestamp
        {
            get { return _infoPointGathererConfigTimestamp ?? default(long); }
            set { _infoPointGathererConfigTimestamp = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool infoPointGathererConfigTimestampSpecified
        {
            get { return _infoPointGathererConfigTimestamp.HasValue; }
            set
            {
                if (value == !_infoPointGathererConfigTimestamp.HasValue)
                {
                    _infoPointGathererConfigTimestamp = value ? infoPointGathererConfigTimestamp : (long?)null;
                }
            }
        }

        /// <summary>
        /// Lets an unset info point timestamp be omitted, while an explicit 0 is still written.
        /// </summary>
        private bool ShouldSerializeinfoPointGathererConfigTimestamp()
        {
            return infoPointGathererConfigTimestampSpecified;
        }

        private void ResetinfoPointGathererConfigTimestamp()
        {
            infoPointGathererConfigTimestampSpecified = false;
        }

        [ProtoMember(7, IsRequired = false, Name = "tierVsServiceEndpointTimestamp", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Entries tierVsServiceEndpointTimestamp
        {
            get { return _tierVsServiceEndpointTimestamp; }
            set { _tierVsServiceEndpointTimestamp = value; }
        }

        /// <summary>
        /// Keeps wire fields that match no member so they are written back on reserialization. With
        /// createIfMissing false, this can return null when no such fields exist.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
