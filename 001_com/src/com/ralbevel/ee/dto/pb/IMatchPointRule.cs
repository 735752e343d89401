/*
 * Holds the common settings of a match-point rule as a protobuf-net message: whether it is
 * enabled, its priority, and whether it is excluded. Each value sits in a nullable field. An unset
 * value reads as false or 0 but is left out when serializing, while an explicitly set false or 0
 * is written. The Specified, ShouldSerialize and Reset members expose that set-or-unset state to
 * serializers.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="IMatchPointRule")]
    internal partial class IMatchPointRule : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Unset reads as false, the same as an explicit false; enabledSpecified is the only way to
        /// tell the two apart.
        /// </summary>
        private bool? _enabled;
        [ProtoMember(2, IsRequired = false, Name=@"enabled", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool enabled
        {
            get { return _enabled ?? false; }
            set { _enabled = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool enabledSpecified
        {
            get { return _enabled != null; }
            set { if (value == (_enabled==null)) _enabled = value ? enabled : (bool?)null; }
        }
        private bool ShouldSerializeenabled() { return enabledSpecified; }
        private void Resetenabled() { enabledSpecified = false; }

        private int? _priority;
        /// <summary>
        /// TwosComplement writes a plain varint, so a negative priority takes ten bytes on the wire
        /// while small positive values stay short.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name=@"priority", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int priority
        {
            get { return _priority ?? 0; }
            set { _priority = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool prioritySpecified
        {
            get { return _priority != null; }
            // For example, setting prioritySpecified true on an unset priority stores 0, so a 0 is
            // then serialized; setting it false afterwards drops it back to null.
            set { if (value == (_priority==null)) _priority = value ? priority : (int?)null; }
        }
        private bool ShouldSerializepriority() { return prioritySpecified; }
        private void Resetpriority() { prioritySpecified = false; }

        private bool? _excluded;
        [ProtoMember(4, IsRequired = false, Name=@"excluded", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool excluded
        {
            get { return _excluded ?? false; }
            set { _excluded = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool excludedSpecified
        {
            get { return _excluded != null; }
            // When excluded is already set, setting true changes nothing and keeps the stored
            // value, whether true or false.
            set { if (value == (_excluded==null)) _excluded = value ? excluded : (bool?)null; }
        }
        private bool ShouldSerializeexcluded() { return excludedSpecified; }
        private void Resetexcluded() { excludedSpecified = false; }

        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
