/*
 * Protobuf-net message holding an optional enabled flag at tag 2 and a repeated list of float
 * percentile values at tag 3. The flag sits in a bool?, so an unset flag and an explicit false
 * differ, and only the explicit false is written. The list has no setter and is filled in place on
 * deserialize.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using ProtoBuf;


namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name=@"PercentileConfiguration")]
    internal class PercentileConfiguration : global::ProtoBuf.IExtensible
    {
          
        private bool? _enabled;
        private readonly global::System.Collections.Generic.List<float> _percentileValues = new global::System.Collections.Generic.List<float>();
        private ProtoBuf.IExtension extensionObject;

        public PercentileConfiguration() {}

          
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool enabled
        {
            // An unset flag reads as false; check enabledSpecified to see whether it was actually
            // sent.
            get { return _enabled ?? default(bool); }
            set { _enabled = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool enabledSpecified
        {
            get { return _enabled != null; }
            set
            {
                if (value == (_enabled == null))
                    _enabled = value ? this.enabled : (bool?) null;
            }
        }

        private bool ShouldSerializeenabled()
        {
            return enabledSpecified;
        }

        private void ResetEnabled()
        {
            enabledSpecified = false;
        }

        #endregion
          
        /// <summary>
        /// FixedSize writes each float as 4 raw bytes. Without packing, each item gets its own
        /// one-byte key, so three values cost 15 bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"percentileValues", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public List<float> percentileValues
        {
            get { return _percentileValues; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    }

}
