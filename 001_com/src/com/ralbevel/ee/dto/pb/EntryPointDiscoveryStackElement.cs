namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    /// <summary>
    /// One frame of a discovery call stack: call type, class and method name.
    /// </summary>
    [global::AlviRel.ProtoBufNet.ProtoContract(Name="EntryPointDiscoveryStackElement"), System.Serializable]
    internal class EntryPointDiscoveryStackElement : global::AlviRel.ProtoBufNet.IExtensible
    {
        private string _callType = string.Empty;
        private string _className = string.Empty;
        private string _methodName = string.Empty;
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        /// <summary>
        /// All three strings default to "" and are skipped on the wire when empty. A frame with
        /// every field empty encodes to zero bytes but still counts as a list element.
        /// </summary>
        [System.ComponentModel.DefaultValue(""), global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired=false, Name="callType", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public string callType
        {
            get
            {
                return this._callType;
            }
            set
            {
                this._callType = value;
            }
        }

        [System.ComponentModel.DefaultValue(""), global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired=false, Name="className", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public string className
        {
            get
            {
                return this._className;
            }
            set
            {
                this._className = value;
            }
        }

        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired=false, Name="methodName", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), System.ComponentModel.DefaultValue("")]
        public string methodName
        {
            get
            {
                return this._methodName;
            }
            set
            {
                this._methodName = value;
            }
        }

        /// <summary>
        /// Keeps unknown fields read from the wire so that re-encoding preserves them.
        /// </summary>
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
