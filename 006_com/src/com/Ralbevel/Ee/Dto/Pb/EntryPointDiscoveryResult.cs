/*
 * Defines three protobuf-net messages that nest into a tree. EntryPointDiscoveryResult holds a
 * list of EntryPointDiscoveryInfo, and each of those pairs an exitPoint string with a list of
 * EntryPointDiscoveryStackElement records giving callType, className and methodName. Each list
 * lives in a readonly field and is exposed through a getter-only property, so it is never null and
 * protobuf-net fills repeated fields by adding to it. The result reaches other messages through
 * TransientEventData.OperationResult, and each class keeps unknown fields in its extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoBuf.ProtoContract(Name = "EntryPointDiscoveryInfo")]
    internal class EntryPointDiscoveryInfo : ProtoBuf.IExtensible
    {
        private string _exitPoint = "";
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = "exitPoint", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string exitPoint
        {
            get { return this._exitPoint; }
            set { this._exitPoint = value; }
        }

        /// <summary>
        /// Repeated field 2 keeps the element order it was written in. An empty list encodes to no
        /// bytes, so a reader cannot tell an empty stack from one that was never sent.
        /// </summary>
        private readonly List<EntryPointDiscoveryStackElement> _stack = new List<EntryPointDiscoveryStackElement>();
        /// <summary>
        /// Repeated fields take no DefaultValue or IsRequired, because absence already decodes as
        /// an empty list.
        /// </summary>
        [ProtoBuf.ProtoMember(2, Name = "stack", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<EntryPointDiscoveryStackElement> stack
        {
            get { return this._stack; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(Name = "EntryPointDiscoveryResult")]
    internal class EntryPointDiscoveryResult : ProtoBuf.IExtensible
    {
        /// <summary>
        /// With only a getter, callers fill this list through Add or other List methods and can
        /// never replace or null it.
        /// </summary>
        private readonly List<EntryPointDiscoveryInfo> _entryPointsInfo = new List<EntryPointDiscoveryInfo>();
        [ProtoBuf.ProtoMember(1, Name = "entryPointsInfo", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<EntryPointDiscoveryInfo> entryPointsInfo
        {
            get { return this._entryPointsInfo; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(Name = "EntryPointDiscoveryStackElement")]
    internal class EntryPointDiscoveryStackElement : ProtoBuf.IExtensible
    {
        /// <summary>
        /// All three fields default to an empty string, so an element with every field empty
        /// encodes as a zero-length message but still counts as one list item.
        /// </summary>
        private string _callType = "";
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = "callType", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string callType
        {
            get { return this._callType; }
            set { this._callType = value; }
        }
        private string _className = "";
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = "className", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string className
        {
            get { return this._className; }
            set { this._className = value; }
        }
        private string _methodName = "";
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = "methodName", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string methodName
        {
            get { return this._methodName; }
            set { this._methodName = value; }
        }
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
