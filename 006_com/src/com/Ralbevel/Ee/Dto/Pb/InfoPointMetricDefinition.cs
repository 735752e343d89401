/*
 * Describes one metric of an info point as a protobuf-net message: a parent, a
 * MethodInvocationDataGathererConfig, a numeric metric id and a rollup type string. The id and the
 * rollup type keep null as "not set" behind getters that return 0 and "". Their Specified and
 * ShouldSerialize members let the serializer leave unset values off the wire.
 */
namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfoPointMetricDefinition")]
    internal partial class InfoPointMetricDefinition : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Tag 1. DefaultValue(null) marks null as the default, and a null reference is not
        /// written.
        /// </summary>
        private AConfigObject _parent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        private MethodInvocationDataGathererConfig _methodDataGathererConfig;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"methodDataGathererConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MethodInvocationDataGathererConfig methodDataGathererConfig
        {
            get { return _methodDataGathererConfig; }
            set { _methodDataGathererConfig = value; }
        }

        /// <summary>
        /// Null means unset, and metricId then reads 0, so only metricIdSpecified separates an
        /// absent id from a real id of 0. TwosComplement encodes the id as a plain varint, not
        /// zigzag.
        /// </summary>
        private long? _metricId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"metricId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long metricId
        {
            get { return _metricId ?? default(long); }
            set { _metricId = value; }
        }
        /// <summary>
        /// Setter trace: setting true while unset stores 0 as an explicit id, which
        /// ShouldSerializemetricId then reports for writing. Setting false drops it back to null,
        /// and matching the current state does nothing.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool metricIdSpecified
        {
          get { return _metricId != null; }
          set { if (value == (_metricId== null)) _metricId = value ? metricId : (long?)null; }
        }
        private bool ShouldSerializemetricId() { return metricIdSpecified; }
        private void ResetmetricId() { metricIdSpecified = false; }

        /// <summary>
        /// Tag 4 string. The getter returns "" without storing it, and assigning null clears the
        /// field.
        /// </summary>
        private string _metricTimeRollupType;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"metricTimeRollupType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string metricTimeRollupType
        {
            get { return _metricTimeRollupType ?? ""; }
            set { _metricTimeRollupType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool metricTimeRollupTypeSpecified
        {
          get { return _metricTimeRollupType != null; }
          set { if (value == (_metricTimeRollupType== null)) _metricTimeRollupType = value ? metricTimeRollupType : null; }
        }
        private bool ShouldSerializemetricTimeRollupType() { return metricTimeRollupTypeSpecified; }
        private void ResetmetricTimeRollupType() { metricTimeRollupTypeSpecified = false; }
        /// <summary>
        /// Extension store for unknown tags, created only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        private global::ProtoBuf.IExtension extensionObject;
    }
}
