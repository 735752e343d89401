/*
 * Carries one named boolean as a protobuf message: a string key under tag 1 and a flag under tag
 * 2. Both are optional and skipped on write when they equal their defaults, and fields this class
 * does not declare are kept in an extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Conf
{
    [Serializable]
    [ProtoContract(Name = "StringBoolPair")]
    public class StringBoolPair : IExtensible
    {
        #region P2B
        private string _key = "";

        private bool _value;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "key", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue("")]
        public string key
        {
            get { return this._key; }
            set { this._key = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "value", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(false)]
        public bool value
        {
            get { return this._value; }
            set { this._value = value; }
        }
        #endregion

        #region Extensible

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Returns the lazily created store for fields this contract does not declare, so they are
        /// kept when the message is read and written again.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
        #endregion
    }
}
