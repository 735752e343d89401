/*
 * Defines a protobuf-net message that groups data gatherer configurations by kind (HTTP request,
 * POJO and SQL), each kind as a repeated field, together with an optional timestamp. The timestamp
 * keeps a nullable backing field so that absent and 0 differ. timestampSpecified,
 * ShouldSerializetimestamp and Resettimestamp report, honour and clear that presence. The three
 * lists are readonly and never null, and callers and deserialization add to them in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoContract(Name = "ProtocolBufferDataGathererConfigs")]
    internal class ProtocolBufferDataGathererConfigs : IExtensible
    {
        /// <summary>
        /// Null until assigned. Assigning 0 through the property still counts as present.
        /// </summary>
        private long? _timestamp;
        private IExtension extensionObject;
        private readonly List<HTTPRequestDataGathererConfig> _httpDataGathererConfigs = new List<HTTPRequestDataGathererConfig>();
        private readonly List<POJODataGathererConfig> _pojoDataGathererConfigs = new List<POJODataGathererConfig>();
        private readonly List<SQLDataGathererConfig> _sqlDataGathererConfigs = new List<SQLDataGathererConfig>();

        public ProtocolBufferDataGathererConfigs()
        {
        }

        [ProtoMember(2, IsRequired = false, Name = "timestamp", DataFormat = DataFormat.TwosComplement)]
        public long timestamp
        {
            // Reads 0 when unset, so the getter alone cannot show whether a timestamp was sent.
            get { return _timestamp ?? default(long); }
            set { _timestamp = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool timestampSpecified
        {
            get { return _timestamp.HasValue; }
            set
            {
                // Changes state only on a real toggle. Setting true from unset stores 0, and
                // setting false from set stores null.
                if (value == !_timestamp.HasValue)
                {
                    _timestamp = value ? timestamp : (long?)null;
                }
            }
        }

        /// <summary>
        /// protobuf-net finds this method by its name, so an unset timestamp is omitted from the
        /// output.
        /// </summary>
        private bool ShouldSerializetimestamp()
        {
            return timestampSpecified;
        }

        /// <summary>
        /// Goes through the Specified setter, which returns the field to null.
        /// </summary>
        private void Resettimestamp()
        {
            timestampSpecified = false;
        }

        /// <summary>
        /// Each config is written as its own length-delimited entry, and an empty list writes
        /// nothing.
        /// </summary>
        [ProtoMember(3, Name = "httpDataGathererConfigs", DataFormat = DataFormat.Default)]
        public List<HTTPRequestDataGathererConfig> httpDataGathererConfigs
        {
            get { return _httpDataGathererConfigs; }
        }

        [ProtoMember(4, Name = "pojoDataGathererConfigs", DataFormat = DataFormat.Default)]
        public List<POJODataGathererConfig> pojoDataGathererConfigs
        {
            get { return _pojoDataGathererConfigs; }
        }

        [ProtoMember(5, Name = "sqlDataGathererConfigs", DataFormat = DataFormat.Default)]
        public List<SQLDataGathererConfig> sqlDataGathererConfigs
        {
            get { return _sqlDataGathererConfigs; }
        }

        /// <summary>
        /// Keeps unrecognised fields so that reserializing does not drop them.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
