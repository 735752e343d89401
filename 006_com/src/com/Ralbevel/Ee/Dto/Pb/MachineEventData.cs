/*
 * Attaches one machine ID to the shared AgentEventData fields: Parent carries the common event
 * under tag 1 and MachineId the numeric identifier under tag 2. The ID uses the same nullable
 * pattern as AgentEventData, so an unset ID reads as 0 while HasMachineId tells it apart from an
 * explicit 0.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="MachineEventData")]
    internal class MachineEventData : IExtensible
    {
        private AgentEventData _parent;
        private System.Nullable<long> _machineID;
        private IExtension extensionObject;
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

        [ProtoMember(2, IsRequired = false, Name="machineID", DataFormat=DataFormat.TwosComplement)]
        public long MachineId
        {
            get
            {
                return this._machineID ?? 0L;
            }
            set
            {
                this._machineID = new System.Nullable<long>(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool HasMachineId
        {
            get
            {
                return this._machineID.HasValue;
            }
            set
            {
                // Changes presence only when it differs from the request: setting true on an unset
                // ID stores 0 from the getter, setting false clears it, and repeating either does
                // nothing.
                if (value == !this._machineID.HasValue)
                {
                    this._machineID = value ? new Nullable<long>(this.MachineId) : new Nullable<long>();
                }
            }
        }

        /// <summary>
        /// Same check as HasMachineId; ClearMachineId resets through that property's setter.
        /// </summary>
        private bool IsMachineIdSet()
        {
            bool result = this.HasMachineId;
            
            return result;
        }

        private void ClearMachineId()
        {
            this.HasMachineId = false;
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
