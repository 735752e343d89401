/*
 * Carries a list of TransientEventData records as repeated field 1, the same layout as
 * TransientEventDataList. The list is fixed at construction and filled by appending. Unknown
 * fields round-trip through the extension object.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [global::ProtoBuf.ProtoContract(Name="ResponsePiggyBackObject"), System.Serializable]
    internal class ResponsePiggyBackObject : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Never null. Deserialization appends each decoded event to this list, so reusing an
        /// instance accumulates events.
        /// </summary>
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
