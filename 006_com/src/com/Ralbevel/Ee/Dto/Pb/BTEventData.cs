/*
 * Pairs the common AgentEventData fields, embedded as Parent under tag 1, with a list of BT IDs
 * under tag 2, so one message carries both the shared event data and the IDs it concerns.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="BTEventData")]
    internal class BTEventData : IExtensible
    {
        private AgentEventData _parent;
        private IExtension extensionObject;
        private readonly List<long> _btIDs = new List<long>();
        /// <summary>
        /// A null Parent is left out of the output, so a reader must check it before using the
        /// shared fields.
        /// </summary>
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

        [ProtoMember(2, Name="btIDs", DataFormat=DataFormat.TwosComplement)]
        public List<long> BtIds
        {
            get
            {
                return this._btIDs;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
