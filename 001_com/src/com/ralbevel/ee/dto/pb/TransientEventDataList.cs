namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    /// <summary>
    /// Same field layout as ResponsePiggyBackObject under a different contract name, so the two
    /// encode to identical bytes.
    /// </summary>
    [global::AlviRel.ProtoBufNet.ProtoContract(Name="TransientEventDataList"), System.Serializable]
    internal class TransientEventDataList : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Never null. A decoded message fills this existing list.
        /// </summary>
        private readonly List<TransientEventData> _events = new List<TransientEventData>();
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired=false, Name="events", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public List<TransientEventData> events
        {
            get
            {
                return this._events;
            }
        }

        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
