/*
 * Describes an info point gatherer as a protobuf-net message: an optional parent, an optional
 * POJOMethodDefinition and a list of InfoPointMetricDefinition entries. An extension store carries
 * unknown wire fields through a round trip.
 */
namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfoPointGathererConfig")]
    internal class InfoPointGathererConfig : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Declared before parent but carries tag 2; protobuf-net identifies fields by tag, not by
        /// their position in the source.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"methodDefinition", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public POJOMethodDefinition methodDefinition
        {
            get { return _methodDefinition; }
            set { _methodDefinition = value; }
        }
        private POJOMethodDefinition _methodDefinition;

        private AAppConfigObject _parent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AAppConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Read-only with no setter, so the list is never null and deserialized entries are
        /// appended to it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<InfoPointMetricDefinition> _metricDefinitions = new global::System.Collections.Generic.List<InfoPointMetricDefinition>();
        [global::ProtoBuf.ProtoMember(3, Name=@"metricDefinitions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<InfoPointMetricDefinition> metricDefinitions
        {
            get { return _metricDefinitions; }
        }
        /// <summary>
        /// Creates the extension store lazily, only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        private global::ProtoBuf.IExtension extensionObject;
    }
}
