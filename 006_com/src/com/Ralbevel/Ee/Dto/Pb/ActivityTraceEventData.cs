/*
 * Protobuf-net message that pairs an AgentEventData parent (field 1) with an optional 64-bit trace
 * target id (field 2). A nullable backing field records whether the id was set. The extension
 * object keeps fields this contract does not declare, so they survive a read and rewrite.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"ActivityTraceEventData")]
    internal class ActivityTraceEventData : global::ProtoBuf.IExtensible
    {
        private AgentEventData _parent;
        private long? _traceTargetAddId;
        private IExtension extensionObject;

        [DefaultValue(null)]
        [ProtoMember(1, IsRequired = false, Name = @"parent",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public AgentEventData parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"traceTargetAddId",
                        DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long traceTargetAddId
        {
            // An unset id reads as 0, so only traceTargetAddIdSpecified tells an absent id from an
            // explicit zero.
            get { return _traceTargetAddId ?? 0L; }
            set { _traceTargetAddId = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool traceTargetAddIdSpecified => _traceTargetAddId != null;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
