/*
 * Describes one agent event as a protobuf-net message whose optional scalar and string fields sit
 * in nullable backing fields. Each getter substitutes a default when the field is unset, and a
 * paired Specified flag reports or toggles presence so an absent field can be told apart from one
 * holding the default. Repeated fields are exposed as lists created with the object, and nested
 * messages stay null until assigned. The other event messages shown embed an instance of it as
 * their parent field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using com.ralbevel.ee.rest.controller.proto.request;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Tag numbers, not declaration order, identify fields on the wire: tag 1 is unused here and
    /// notificationSeverity carries 13 although declared second, so renumbering any member breaks
    /// decoding of data already written.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AgentEventData")]
    internal class AgentEventData : ProtoBuf.IExtensible
    {
      public AgentEventData() {}
        
      /// <summary>
      /// Null means the timestamp was never set; the public getter then reports 0, so only
      /// timestampSpecified can tell an absent value from a real zero.
      /// </summary>
      private long? _timestamp;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long timestamp
      {
        get { return _timestamp ?? default(long); }
        set { _timestamp = value; }
      }
      [XmlIgnore]
		[Browsable(false)]
      public bool timestampSpecified
      {
        get { return _timestamp != null; }
        // Acts only when the requested state differs from the current one. Turning it on for an
        // unset field stores the getter's default (0), and turning it off clears the field to
        // null. Any other call changes nothing, so an existing timestamp of 42 survives
        // timestampSpecified = true.
        set { if (value == (_timestamp == null)) _timestamp = value ? this.timestamp : (long?)null; }
      }
      /// <summary>
      /// Both helpers go through timestampSpecified, so the serialization check and the reset agree
      /// with the flag; the same pair follows each optional scalar and string below.
      /// </summary>
      private bool shouldSerializetimestamp() { return timestampSpecified; }
      private void resettimestamp() { timestampSpecified = false; }

      private string _notificationSeverity;
      [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"notificationSeverity", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string notificationSeverity
      {
        // An absent severity reads as "INFO" while notificationSeveritySpecified stays false;
        // assigning null through this setter makes the field absent again.
        get { return _notificationSeverity ?? "INFO"; }
        set { _notificationSeverity = value; }
      }
      [XmlIgnore]
		[Browsable(false)]
      public bool notificationSeveritySpecified
      {
        get { return _notificationSeverity != null; }
        set { if (value == (_notificationSeverity == null)) _notificationSeverity = value ? this.notificationSeverity : null; }
      }
      private bool shouldSerializenotificationSeverity() { return notificationSeveritySpecified; }
      private void resetnotificationSeverity() { notificationSeveritySpecified = false; }

      private string _type;
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string type
      {
        // type, guid and subType share the "NOT_APPLICABLE" fallback, so a caller cannot tell
        // whether that text was sent or only defaulted without checking the matching Specified
        // flag.
        get { return _type ?? "NOT_APPLICABLE"; }
        set { _type = value; }
      }
      [XmlIgnore]
		[Browsable(false)]
      public bool typeSpecified
      {
        get { return _type != null; }
        set { if (value == (_type == null)) _type = value ? this.type : null; }
      }
      private bool shouldSerializetype() { return typeSpecified; }
      private void resettype() { typeSpecified = false; }

      private string _summary;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"summary", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string summary
      {
        // An absent summary reads as the empty string rather than null, so callers can use it
        // without a null check.
        get { return _summary ?? ""; }
        set { _summary = value; }
      }
      [XmlIgnore]
		[Browsable(false)]
      public bool summarySpecified
      {
        get { return _summary != null; }
        set { if (value == (_summary == null)) _summary = value ? this.summary : null; }
      }
      private bool shouldSerializesummary() { return summarySpecified; }
      private void resetsummary() { summarySpecified = false; }

      /// <summary>
      /// A nested message with no presence flag: null means absent and is also the declared
      /// default.
      /// </summary>
      private Entries _eventDetails;
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"eventDetails", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public Entries eventDetails
      {
        get { return _eventDetails; }
        set { _eventDetails = value; }
      }
      /// <summary>
      /// A repeated field with no setter: the list is created once with the object, so callers and
      /// the deserializer append to it rather than replace it, and it is empty, never null, when
      /// nothing was sent.
      /// </summary>
      private readonly List<long> _errorIDs = new List<long>();
      [global::ProtoBuf.ProtoMember(6, Name = @"errorIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public List<long> errorIDs
      {
        get { return _errorIDs; }
      }

      private Entries _correlationMap;
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"correlationMap", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public Entries correlationMap
      {
        get { return _correlationMap; }
        set { _correlationMap = value; }
      }

      private bool? _archived;
      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"archived", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool archived
      {
        get { return _archived ?? default(bool); }
        set { _archived = value; }
      }
      [XmlIgnore]
		[Browsable(false)]
      public bool archivedSpecified
      {
        get { return _archived != null; }
        set { if (value == (_archived == null)) _archived = value ? this.archived : (bool?)null; }
      }
      private bool shouldSerializearchived() { return archivedSpecified; }
      private void resetarchived() { archivedSpecified = false; }

      private long? _endTime;
      [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long endTime
      {
        get { return _endTime ?? default(long); }
        set { _endTime = value; }
      }
      [XmlIgnore]
		[Browsable(false)]
      public bool endTimeSpecified
      {
        get { return _endTime != null; }
        set { if (value == (_endTime == null)) _endTime = value ? this.endTime : (long?)null; }
      }
      private bool shouldSerializeendTime() { return endTimeSpecified; }
      private void resetendTime() { endTimeSpecified = false; }

      private string _guid;
      [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string guid
      {
        get { return _guid ?? "NOT_APPLICABLE"; }
        set { _guid = value; }
      }
      [XmlIgnore]
		[Browsable(false)]
      public bool guidSpecified
      {
        get { return _guid != null; }
        set { if (value == (_guid == null)) _guid = value ? this.guid : null; }
      }
      private bool shouldSerializeguid() { return guidSpecified; }
      private void resetguid() { guidSpecified = false; }

      private string _subType;
      [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"subType", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string subType
      {
        get { return _subType ?? "NOT_APPLICABLE"; }
        set { _subType = value; }
      }
      [XmlIgnore]
		[Browsable(false)]
      public bool subTypeSpecified
      {
        get { return _subType != null; }
        set { if (value == (_subType == null)) _subType = value ? this.subType : null; }
      }
      private bool ShouldSerializeSubType() { return subTypeSpecified; }
      private void ResetSubType() { subTypeSpecified = false; }

      private EntityDefinition _triggeredEntity;
      [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"triggeredEntity", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public EntityDefinition triggeredEntity
      {
        get { return _triggeredEntity; }
        set { _triggeredEntity = value; }
      }
      /// <summary>
      /// The repeated companion to the single triggeredEntity in tag 12; the two are filled
      /// independently, and this list starts empty.
      /// </summary>
      private readonly List<EntityDefinition> _triggeredEntities = new List<EntityDefinition>();
      [global::ProtoBuf.ProtoMember(14, Name = @"triggeredEntities", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<EntityDefinition> triggeredEntities
      {
        get { return _triggeredEntities; }
      }

      /// <summary>
      /// Holds fields read from the wire that match no member of this contract, so they can be
      /// written back out; it is created only when GetExtensionObject is called with
      /// createIfMissing true.
      /// </summary>
      global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
