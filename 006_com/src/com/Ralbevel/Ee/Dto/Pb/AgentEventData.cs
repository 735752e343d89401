/*
 * Holds one agent event as a protobuf-net message: optional scalar fields, two nested Entries
 * messages, a single triggering entity plus a list of them, and a list of error IDs. Each optional
 * scalar sits in a nullable backing field so that "never set" stays distinct from a set value
 * equal to the fallback. The getter hides that difference and a matching Has* property exposes it.
 * The per-kind event messages embed an instance as Parent, and ProtocolBufferAgentEventData also
 * lists instances directly.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using System.Collections.Generic;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="AgentEventData")]
    internal class AgentEventData : IExtensible
    {
        /// <summary>
        /// Readonly and exposed only through a getter, so deserialization appends repeated tag 6
        /// values into this same list; callers clear it rather than replace it.
        /// </summary>
        private readonly List<long> _errorIDs = new List<long>();
        private readonly List<EntityDefinition> _triggeredEntities = new List<EntityDefinition>();
        private System.Nullable<long> _timestamp;
        private string _notificationSeverity;
        private string _type;
        private string _summary;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _eventDetails;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _correlationMap;
        private System.Nullable<bool> _archived;
        private System.Nullable<long> _endTime;
        private string _guid;
        private string _subType;
        private EntityDefinition _triggeredEntity;
        /// <summary>
        /// Store used by GetExtensionObject for fields this class does not declare; stays null
        /// until requested with createIfMissing true.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// TwosComplement writes the value as a plain varint, so a negative number takes ten bytes.
        /// Tag numbers, not declaration order, identify fields on the wire, so they must not change
        /// once data has been written.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name="timestamp", DataFormat=DataFormat.TwosComplement)]
        public long Timestamp
        {
            get
            {
                return this._timestamp ?? 0L;
            }
            set
            {
                // Any assignment, including 0, marks the field present; nothing in this class
                // resets it to null, which is why HasTimestamp has only a getter.
                this._timestamp = new System.Nullable<long>(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool HasTimestamp
        {
            get
            {
                return this._timestamp.HasValue;
            }
        }

        [ProtoMember(13, IsRequired = false, Name="notificationSeverity", DataFormat=DataFormat.Default)]
        public string NotificationSeverity
        {
            get
            {
                // When unset, the getter returns the result of yi.l with these arguments instead
                // of null, so only HasNotificationSeverity can tell an unset field from one
                // holding that value.
                return this._notificationSeverity ?? yi.l(null, 1289255314, '\u00b2', 4);
            }
            set
            {
                this._notificationSeverity = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool HasNotificationSeverity
        {
            get
            {
                return this._notificationSeverity != null;
            }

            set
            {
                // Acts only when the requested state differs from the current one. Example: on a
                // new object, setting true finds the field null, so true == true and the field
                // takes the getter's fallback, becoming present without changing what reads
                // return; setting false on a present field stores null; repeating either
                // assignment does nothing.
                if (value == (this._notificationSeverity == null))
                {
                    this._notificationSeverity = value ? this.NotificationSeverity : null;
                }
            }
        }

        /// <summary>
        /// Reports presence through HasNotificationSeverity; Summary, Archived, EndTime and SubType
        /// have the same check-and-clear pair.
        /// </summary>
        private bool IsNotificationSeveritySet()
        {
            return this.HasNotificationSeverity;
        }

        private void ClearNotificationSeverity()
        {
            this.HasNotificationSeverity = false;
        }

        [ProtoMember(3, IsRequired = false, Name="type", DataFormat=DataFormat.Default)]
        public string Type
        {
            get
            {
                // Same fallback rule as NotificationSeverity with its own yi.l arguments; HasType
                // shows whether a value was actually set.
                return this._type ?? yi.l(null, 1289255317, '\u00ff', 3);
            }
            set
            {
                this._type = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool HasType
        {
            get
            {
                return this._type != null;
            }
            set
            {
                if (value == (this._type == null))
                {
                    this._type = value ? this.Type : null;
                }
            }
        }

        [ProtoMember(4, IsRequired = false, Name="summary", DataFormat=DataFormat.Default)]
        public string Summary
        {
            get
            {
                string result = this._summary;
                if (result == null)
                {
                    // Reached only when _summary is null; the fallback is not stored, so
                    // HasSummary stays false after this read.
                    result = yi.l(null, 1289255313, '\u0013', 7);
                }
                return result;
            }
            set
            {
                this._summary = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool HasSummary
        {
            get
            {
                return this._summary != null;
            }
            set
            {
                if (value == (this._summary == null))
                {
                    // Setting true on an unset summary stores the fallback read through Summary,
                    // so later reads return the same text but HasSummary now reports true.
                    this._summary = value ? this.Summary : null;
                }
            }
        }

        private bool IsSummarySet()
        {
            return this.HasSummary;
        }

        private void ClearSummary()
        {
            this.HasSummary = false;
        }

        /// <summary>
        /// A null reference is treated as absent and left out of the output; there is no fallback
        /// object, so readers must check for null.
        /// </summary>
        [ProtoMember(5, IsRequired=false, Name="eventDetails", DataFormat=DataFormat.Default), DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries EventDetails
        {
            get
            {
                return this._eventDetails;
            }
            set
            {
                this._eventDetails = value;
            }
        }

        /// <summary>
        /// No IsPacked is given, so each ID is written as its own tag 6 entry.
        /// </summary>
        [ProtoMember(6, Name="errorIDs", DataFormat=DataFormat.TwosComplement)]
        public List<long> ErrorIds
        {
            get
            {
                return this._errorIDs;
            }
        }

        [ProtoMember(7, IsRequired=false, Name="correlationMap", DataFormat=DataFormat.Default), DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries CorrelationMap
        {
            get
            {
                return this._correlationMap;
            }
            set
            {
                this._correlationMap = value;
            }
        }

        /// <summary>
        /// Unset reads as false, which is also a valid explicit value; HasArchived separates the
        /// two.
        /// </summary>
        [ProtoMember(8, IsRequired = false, Name="archived", DataFormat=DataFormat.Default)]
        public bool Archived
        {
            get
            {
                return this._archived ?? false;
            }
            set
            {
                this._archived = new Nullable<bool>(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool HasArchived
        {
            get
            {
                return this._archived.HasValue;
            }
            set
            {
                // value == !HasValue holds only when presence must flip. Example: on an unset
                // field, HasArchived = true stores false taken from the getter; HasArchived =
                // false on a set field stores an empty nullable.
                if (value == !this._archived.HasValue)
                {
                    this._archived = value ? new Nullable<bool>(this.Archived) : new Nullable<bool>();
                }
            }
        }

        private bool IsArchivedSet()
        {
            bool result = this.HasArchived;
            
            return result;
        }

        private void ClearArchived()
        {
            this.HasArchived = false;
        }

        [ProtoMember(9, IsRequired = false, Name="endTime", DataFormat=DataFormat.TwosComplement)]
        public long EndTime
        {
            get
            {
                // Reads 0 when unset, like Timestamp, so a zero end time and a missing one look
                // alike without HasEndTime.
                return this._endTime ?? 0L;
            }
            set
            {
                this._endTime = new System.Nullable<long>(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool HasEndTime
        {
            get
            {
                return this._endTime.HasValue;
            }
            set
            {
                if (value == !this._endTime.HasValue)
                {
                    this._endTime = value ? new Nullable<long>(this.EndTime) : new Nullable<long>();
                }
            }
        }

        private bool IsEndTimeSet()
        {
            return this.HasEndTime;
        }

        private void ClearEndTime()
        {
            this.HasEndTime = false;
        }

        [ProtoMember(10, IsRequired = false, Name="guid", DataFormat=DataFormat.Default)]
        public string Guid
        {
            get
            {
                return this._guid ?? yi.l(null, 1289255316, '\u0013', 2);
            }
            set
            {
                this._guid = value;
            }
        }

        [Browsable(false), XmlIgnore]
        public bool HasGuid
        {
            get
            {
                return this._guid != null;
            }
            set
            {
                if (value == (this._guid == null))
                {
                    this._guid = value ? this.Guid : null;
                }
            }
        }

        [ProtoMember(11, IsRequired = false, Name="subType", DataFormat=DataFormat.Default)]
        public string SubType
        {
            get
            {
                return this._subType ?? yi.l(null, 1289255318, '/', 0);
            }
            set
            {
                this._subType = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool HasSubType
        {
            get
            {
                return this._subType != null;
            }
            set
            {
                if (value == (this._subType == null))
                {
                    this._subType = value ? this.SubType : null;
                }
            }
        }

        private bool IsSubTypeSet()
        {
            return this.HasSubType;
        }

        private void ClearSubType()
        {
            this.HasSubType = false;
        }

        /// <summary>
        /// A single entity under tag 12, separate from the TriggeredEntities list under tag 14;
        /// setting one does not change the other.
        /// </summary>
        [ProtoMember(12, IsRequired = false, Name="triggeredEntity", DataFormat=DataFormat.Default), DefaultValue(null)]
        public EntityDefinition TriggeredEntity
        {
            get
            {
                return this._triggeredEntity;
            }
            set
            {
                this._triggeredEntity = value;
            }
        }

        [ProtoMember(14, Name="triggeredEntities", DataFormat=DataFormat.Default)]
        public List<EntityDefinition> TriggeredEntities
        {
            get
            {
                return this._triggeredEntities;
            }
        }
        /// <summary>
        /// Explicit interface member protobuf-net calls to store or fetch unknown fields; with
        /// createIfMissing false it returns null when nothing was stored yet.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
