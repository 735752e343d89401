/*
 * Adds a list of business transaction IDs under tag 2 to the shared AgentEventData fields held as
 * Parent under tag 1; a reader takes common event fields from Parent and the related IDs from
 * BusinessTransactionIds.
 */
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;
using System.Collections.Generic;
using System;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="DiagnosticSessionEventData")]
    internal class DiagnosticSessionEventData : IExtensible
    {
        private AgentEventData _parent;
        private IExtension extensionObject;
        /// <summary>
        /// Readonly so deserialization appends to this list; an event with no IDs writes nothing
        /// for tag 2.
        /// </summary>
        private readonly List<long> _businessTransactionIds = new List<long>();
        [ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default), DefaultValue(null)]
        public AgentEventData Parent
        {
            get
            {
                return this._parent;
            }
            set
            {
                this._parent = value;
            }
        }

        [ProtoMember(2, Name="businessTransactionIds", DataFormat=DataFormat.TwosComplement)]
        public List<long> BusinessTransactionIds
        {
            get
            {
                return this._businessTransactionIds;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            IExtension result = Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            return result;
        }
    }
}
