/*
 * Protobuf-net message carrying a repeated field, tag 2, of ServiceEndpointDefinition entries,
 * plus an extension object for undeclared fields.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"ServiceEndpointDefinitionList")]
    internal class ServiceEndpointDefinitionList : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// The list is created once and is readonly, so it is never null. Because the property has
        /// only a getter, deserialization appends into this instance, and callers add or clear
        /// items rather than replace the list.
        /// </summary>
        private readonly List<ServiceEndpointDefinition> _serviceendpointdefinitionList = new List<ServiceEndpointDefinition>();
        [ProtoMember(2, Name = @"serviceendpointdefinitionList",
                        DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ServiceEndpointDefinition> serviceendpointdefinitionList { get { return _serviceendpointdefinitionList; } }
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
