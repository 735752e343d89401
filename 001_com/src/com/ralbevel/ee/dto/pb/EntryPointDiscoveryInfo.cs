namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    /// <summary>
    /// One discovered exit point together with the call stack that reached it.
    /// </summary>
    [System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name="EntryPointDiscoveryInfo")]
    internal class EntryPointDiscoveryInfo : global::AlviRel.ProtoBufNet.IExtensible
    {
        private string _exitPoint = string.Empty;
        /// <summary>
        /// Read-only and created eagerly, so the list is never null. Decoding appends to it instead
        /// of replacing it.
        /// </summary>
        private readonly List<EntryPointDiscoveryStackElement> _stack = new List<EntryPointDiscoveryStackElement>();
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired=false, Name="exitPoint", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string exitPoint
        {
            get
            {
                return this._exitPoint;
            }
            set
            {
                this._exitPoint = value;
            }
        }

        /// <summary>
        /// Repeated field. Element order on the wire follows list order, so the stack order is kept
        /// as built.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired=false, Name="stack", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public List<EntryPointDiscoveryStackElement> stack
        {
            get
            {
                return this._stack;
            }
        }

        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
