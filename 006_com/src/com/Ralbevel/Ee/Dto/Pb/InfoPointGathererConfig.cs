namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"InfoPointGathererConfig")]
    internal class InfoPointGathererConfig : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Declared before parent but numbered 2; protobuf-net orders by field number, not by
        /// source order, so parent (1) is still written first.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name=@"methodDefinition", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public POJOMethodDefinition methodDefinition
        {
            get { return _methodDefinition; }
            set { _methodDefinition = value; }
        }
        private POJOMethodDefinition _methodDefinition;

        private AAppConfigObject _parent;
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AAppConfigObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Always non-null; a message with no metric definitions reads back as an empty list, not
        /// null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<InfoPointMetricDefinition> _metricDefinitions = new global::System.Collections.Generic.List<InfoPointMetricDefinition>();
        [global::AlviRel.ProtoBufNet.ProtoMember(3, Name=@"metricDefinitions", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public global::System.Collections.Generic.List<InfoPointMetricDefinition> metricDefinitions
        {
            get { return _metricDefinitions; }
        }
        /// <summary>
        /// Holds fields this class does not define so they are written back out unchanged.
        /// </summary>
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;
    }
}
