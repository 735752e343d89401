/*
 * Protobuf-net message for memory monitoring settings: a parent config object, an optional polling
 * interval in minutes and two optional on/off flags. Each optional value sits in a nullable field
 * where null means not set. The public property returns a default when the value is unset, and the
 * Specified property reports and clears that state. The ShouldSerialize and Reset methods, which
 * protobuf-net finds by naming convention, defer to the Specified property, so unset values are
 * left out of the output.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"MemoryConfiguration")]
    internal class MemoryConfiguration : global::ProtoBuf.IExtensible
    {
        private AAppComponentConfigObject _parent;
        private int? _memorySizePollingIntervalInMinutes;
        private bool? _enableMemoryMonitoring;
        private bool? _enableCacheFrameworkSizeMonitoring;
        private IExtension extensionObject;

        [DefaultValue(null)]
        [ProtoMember(1, IsRequired = false, Name = @"parent",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public AAppComponentConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"memorySizePollingIntervalInMinutes",
                        DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int memorySizePollingIntervalInMinutes
        {
            // An unset interval reads as 0, the same as an explicit 0; check
            // memorySizePollingIntervalInMinutesSpecified to tell them apart.
            get { return _memorySizePollingIntervalInMinutes ?? default(int); }
            set { _memorySizePollingIntervalInMinutes = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool memorySizePollingIntervalInMinutesSpecified
        {
            get { return _memorySizePollingIntervalInMinutes != null; }
            // Setting true keeps the current value, so on an unset field it stores 0 and the field
            // is then written as 0; setting false stores null and drops the value.
            set { _memorySizePollingIntervalInMinutes = value ? memorySizePollingIntervalInMinutes : (int?)null; }
        }
        private bool ShouldSerializememorySizePollingIntervalInMinutes()
        {
            return memorySizePollingIntervalInMinutesSpecified;
        }
        private void ResetmemorySizePollingIntervalInMinutes()
        {
            // Reset goes through the Specified setter, which leaves the field null and makes the
            // getter return 0 again.
            memorySizePollingIntervalInMinutesSpecified = false;
        }

        [ProtoMember(3, IsRequired = false, Name = @"enableMemoryMonitoring",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool enableMemoryMonitoring
        {
            // An unset flag reads as false, which cannot be told apart from a stored false without
            // enableMemoryMonitoringSpecified.
            get { return _enableMemoryMonitoring ?? default(bool); }
            set { _enableMemoryMonitoring = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool enableMemoryMonitoringSpecified
        {
            get { return _enableMemoryMonitoring != null; }
            set { _enableMemoryMonitoring = value ? enableMemoryMonitoring : (bool?)null; }
        }
        private bool ShouldSerializeenableMemoryMonitoring()
        {
            return enableMemoryMonitoringSpecified;
        }
        private void ResetenableMemoryMonitoring()
        {
            enableMemoryMonitoringSpecified = false;
        }

        [ProtoMember(4, IsRequired = false, Name = @"enableCacheFrameworkSizeMonitoring",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool enableCacheFrameworkSizeMonitoring
        {
            get { return _enableCacheFrameworkSizeMonitoring ?? default(bool); }
            set { _enableCacheFrameworkSizeMonitoring = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool enableCacheFrameworkSizeMonitoringSpecified
        {
            get { return _enableCacheFrameworkSizeMonitoring != null; }
            // Same rule as the other flags: setting true on an unset flag stores false, and
            // setting false clears it.
            set { _enableCacheFrameworkSizeMonitoring = value ? enableCacheFrameworkSizeMonitoring : (bool?)null; }
        }
        private bool ShouldSerializeenableCacheFrameworkSizeMonitoring()
        {
            return enableCacheFrameworkSizeMonitoringSpecified;
        }
        private void ResetenableCacheFrameworkSizeMonitoring()
        {
            enableCacheFrameworkSizeMonitoringSpecified = false;
        }
        /// <summary>
        /// Holds fields read from the wire that this contract does not declare, so they are written
        /// back when the object is serialized again.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
