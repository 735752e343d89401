/*
 * Holds one frame of an entry-point discovery stack: a call type, a class name and a method name,
 * at tags 1 to 3. All three start as string.Empty and are written only when they differ from that
 * value, so an empty name and an absent name read back the same. Unknown fields are kept through
 * the extension object.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [global::ProtoBuf.ProtoContract(Name="EntryPointDiscoveryStackElement"), System.Serializable]
    internal class EntryPointDiscoveryStackElement : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The three fields are strings that start empty, not null. A reader never needs a null
        /// check after deserialization unless a caller assigns null, and protobuf-net does not
        /// write a null string.
        /// </summary>
        private string _callType = string.Empty;
        private string _className = string.Empty;
        private string _methodName = string.Empty;
        private global::ProtoBuf.IExtension extensionObject;

        [System.ComponentModel.DefaultValue(""), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="callType", DataFormat=global::ProtoBuf.DataFormat.Default)]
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

        /// <summary>
        /// Tag 2 holds the class name. Because of the DefaultValue of "", an empty string here is
        /// not sent.
        /// </summary>
        [System.ComponentModel.DefaultValue(""), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="className", DataFormat=global::ProtoBuf.DataFormat.Default)]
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

        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="methodName", DataFormat=global::ProtoBuf.DataFormat.Default), System.ComponentModel.DefaultValue("")]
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

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
