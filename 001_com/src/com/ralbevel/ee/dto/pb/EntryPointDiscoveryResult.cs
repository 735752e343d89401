/*
 * Wraps the list of discovered entry points as repeated field 1. This is the shape carried in
 * TransientEventData.OperationResult's entryPointDiscoveryResult. Unknown fields are kept in the
 * extension object.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [global::ProtoBuf.ProtoContract(Name="EntryPointDiscoveryResult"), System.Serializable]
    internal class EntryPointDiscoveryResult : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and pre-filled with an empty list, so callers add to it rather than replace it.
        /// Deserialization also appends here.
        /// </summary>
        private readonly List<EntryPointDiscoveryInfo> _entryPointsInfo = new List<EntryPointDiscoveryInfo>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="entryPointsInfo", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<EntryPointDiscoveryInfo> entryPointsInfo
        {
            get
            {
                return this._entryPointsInfo;
            }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
