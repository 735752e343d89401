/*
 * Has the same shape as ResponsePiggyBackObject: one repeated TransientEventData field at tag 1,
 * here under the contract name TransientEventDataList. Because protobuf bytes carry no message
 * names, both types encode a given event list to identical bytes, and each can decode the other's
 * output.
 */
using System;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoBuf.ProtoContract(Name = "TransientEventDataList")]
    internal class TransientEventDataList : ProtoBuf.IExtensible
    {
        private readonly List<TransientEventData> _events = new List<TransientEventData>();
        [ProtoBuf.ProtoMember(1, Name = "events", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<TransientEventData> events
        {
            get { return this._events; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
