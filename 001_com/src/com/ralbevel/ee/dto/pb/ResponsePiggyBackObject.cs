namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    /// <summary>
    /// Carries transient events returned inside another response. It is shaped like
    /// TransientEventDataList but is a separate contract.
    /// </summary>
    [global::AlviRel.ProtoBufNet.ProtoContract(Name="ResponsePiggyBackObject"), System.Serializable]
    internal class ResponsePiggyBackObject : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Never null. Callers add to the list instead of assigning it.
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
