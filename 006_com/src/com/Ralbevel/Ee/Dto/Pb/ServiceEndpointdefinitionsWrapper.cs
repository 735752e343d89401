/*
 * Protobuf-net message holding a repeated field of ServiceEndpointDefinition entries (tag 1) and
 * an optional 64-bit last-updated timestamp (tag 2), with an extension object for undeclared
 * fields.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"ServiceEndpointDefinitionsWrapper")]
    internal class ServiceEndpointDefinitionsWrapper : global::ProtoBuf.IExtensible
    {
        private long? _lastUpdatedTimestamp;
        private IExtension extensionObject;
        /// <summary>
        /// The list is readonly and created up front, so it is never null; an empty message yields
        /// an empty list, and entries are added to this instance.
        /// </summary>
        private readonly List<ServiceEndpointDefinition> _serviceEndpointDefinitions = new List<ServiceEndpointDefinition>();
        [ProtoMember(1, Name = @"serviceEndpointDefinitions",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ServiceEndpointDefinition> serviceEndpointDefinitions { get { return _serviceEndpointDefinitions; } }

        [ProtoMember(2, IsRequired = false, Name = @"lastUpdatedTimestamp",
                        DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lastUpdatedTimestamp
        {
            // An unset timestamp reads as 0; lastUpdatedTimestampSpecified separates that case
            // from a stored 0.
            get => _lastUpdatedTimestamp ?? 0L;
            set { _lastUpdatedTimestamp = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool lastUpdatedTimestampSpecified
        {
            get { return _lastUpdatedTimestamp != null; }
            // Setting true on an unset timestamp stores 0 and makes it serializable; setting false
            // stores null, which is what ResetlastUpdatedTimestamp relies on.
            set { _lastUpdatedTimestamp = value ? lastUpdatedTimestamp : (long?)null; }
        }
        private bool ShouldSerializelastUpdatedTimestamp()
        {
            return lastUpdatedTimestampSpecified;
        }
        private void ResetlastUpdatedTimestamp()
        {
            lastUpdatedTimestampSpecified = false;
        }
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
