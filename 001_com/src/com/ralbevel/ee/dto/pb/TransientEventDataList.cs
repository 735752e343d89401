/*
 * Holds a list of TransientEventData records as repeated field 1, on the wire the same as
 * ResponsePiggyBackObject but under its own contract name. The list is never null and is filled by
 * appending, and unknown fields are kept through the extension object.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [global::ProtoBuf.ProtoContract(Name="TransientEventDataList"), System.Serializable]
    internal class TransientEventDataList : global::ProtoBuf.IExtensible
    {
        private readonly List<TransientEventData> _events = new List<TransientEventData>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="events", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<TransientEventData> events
        {
            get
            {
                return this._events;
            }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
