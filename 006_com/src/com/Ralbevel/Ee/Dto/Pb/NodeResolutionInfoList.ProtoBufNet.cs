/*
 * Wraps a repeated field of node resolution entries in a protobuf-net message, using tag 2, so a
 * whole list can be sent as one message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using com.ralbevel.ee.dto.pb;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"NodeResolutionInfoList")]
    internal class NodeResolutionInfoList : IExtensible
    {
        private readonly List<NodeResolutionInfo> _noderesolutioninfoList = new List<NodeResolutionInfo>();
        private IExtension extensionObject;

        /// <summary>
        /// Get-only over a readonly list, so it is never null; an empty list writes no entries.
        /// </summary>
        [ProtoMember(2, Name = @"noderesolutioninfoList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<NodeResolutionInfo> noderesolutioninfoList
        {
            get { return _noderesolutioninfoList; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
