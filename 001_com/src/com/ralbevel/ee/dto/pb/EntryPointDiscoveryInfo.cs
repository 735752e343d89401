/*
 * Describes one entry point found by discovery: an exit-point string plus the call stack, with
 * elements ordered as they appear in the stack field. EntryPointDiscoveryResult collects several
 * of these. The exit point is written only when it is non-empty. Each stack element is written as
 * a repeated field 2.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [System.Serializable, global::ProtoBuf.ProtoContract(Name="EntryPointDiscoveryInfo")]
    internal class EntryPointDiscoveryInfo : global::ProtoBuf.IExtensible
    {
        private string _exitPoint = string.Empty;
        /// <summary>
        /// The list is created once and exposed without a setter. protobuf-net appends decoded
        /// elements to it, so the list must never be null. Deserializing into an existing instance
        /// adds to any elements it already holds.
        /// </summary>
        private readonly List<EntryPointDiscoveryStackElement> _stack = new List<EntryPointDiscoveryStackElement>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="exitPoint", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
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
        /// A repeated field: each element becomes one field-2 record. An empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="stack", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<EntryPointDiscoveryStackElement> stack
        {
            get
            {
                return this._stack;
            }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
