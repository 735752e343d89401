/*
 * Attaches AffectedEntityAddId to the shared AgentEventData fields held in Parent. Tag 1 carries
 * the embedded event and tag 2 the ID as a plain varint. The ID follows the nullable presence
 * pattern used in the other event messages, so reading it when unset yields 0, and
 * HasAffectedEntityAddId must be checked to tell that apart from a real 0.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="ObjectContentSummaryEventData")]
    internal class ObjectContentSummaryEventData : IExtensible
    {
        private AgentEventData _parent;
        private System.Nullable<long> _affectedEntityAddId;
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

        [ProtoMember(2, IsRequired = false, Name="affectedEntityAddId", DataFormat=DataFormat.TwosComplement)]
        public long AffectedEntityAddId
        {
            get
            {
                return this._affectedEntityAddId ?? 0L;
            }
            set
            {
                this._affectedEntityAddId = new System.Nullable<long>(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool HasAffectedEntityAddId
        {
            get
            {
                return this._affectedEntityAddId.HasValue;
            }
            set
            {
                // Flips presence only on a real change; example: setting true on an unset value
                // stores 0, and setting true again does nothing.
                if (value == !this._affectedEntityAddId.HasValue)
                {
                    this._affectedEntityAddId = value ? new Nullable<long>(this.AffectedEntityAddId) : new Nullable<long>();
                }
            }
        }

        private bool IsAffectedEntityAddIdSet()
        {
            return this.HasAffectedEntityAddId;
        }

        /// <summary>
        /// Clears through the Has setter, leaving the field null so the ID is omitted when written.
        /// </summary>
        private void ClearAffectedEntityAddId()
        {
            this.HasAffectedEntityAddId = false;
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
