using System;
using AlviRel.ProtoBufNet;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Event summarizing object content. The shared event data sits in parent, and field 2 carries
    /// an entity ID.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ObjectContentSummaryEventData")]
    internal class ObjectContentSummaryEventData : AlviRel.ProtoBufNet.IExtensible
    {
      public ObjectContentSummaryEventData() {}
        
      private AgentEventData _parent;
      [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AgentEventData parent
      {
        get { return _parent; }
        set { _parent = value; }
      }
      /// <summary>
      /// Absent and 0 both read as 0, so check affectedEntityAddIdSpecified before treating 0 as a
      /// real ID.
      /// </summary>
      private long? _affectedEntityAddId;
      [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name = @"affectedEntityAddId", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
      public long affectedEntityAddId
      {
        get { return _affectedEntityAddId ?? default(long); }
        set { _affectedEntityAddId = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
      public bool affectedEntityAddIdSpecified
      {
        get { return _affectedEntityAddId != null; }
        // Setting true when it is already set changes nothing. Setting true when unset stores 0.
        set { if (value == (_affectedEntityAddId == null)) _affectedEntityAddId = value ? this.affectedEntityAddId : (long?)null; }
      }
      private bool shouldSerializeaffectedEntityAddId() { return affectedEntityAddIdSpecified; }
      private void resetaffectedEntityAddId() { affectedEntityAddIdSpecified = false; }

        global::AlviRel.ProtoBufNet.IExtension extensionObject;
        global::AlviRel.ProtoBufNet.IExtension AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
            => AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
