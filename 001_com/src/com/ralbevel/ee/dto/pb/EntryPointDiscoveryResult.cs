namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    /// <summary>
    /// Wraps the entry points found by one discovery operation.
    /// </summary>
    [global::AlviRel.ProtoBufNet.ProtoContract(Name="EntryPointDiscoveryResult"), System.Serializable]
    internal class EntryPointDiscoveryResult : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Never null. An empty list writes nothing, so it decodes back the same as a missing
        /// field.
        /// </summary>
        private readonly List<EntryPointDiscoveryInfo> _entryPointsInfo = new List<EntryPointDiscoveryInfo>();
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired=false, Name="entryPointsInfo", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public List<EntryPointDiscoveryInfo> entryPointsInfo
        {
            get
            {
                return this._entryPointsInfo;
            }
        }

        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
