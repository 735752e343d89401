/*
 * Carries a nested AgentEventData parent plus one optional 64-bit identifier in tag 2. A nullable
 * backing field and its Specified flag record whether that identifier was present.
 */
using System;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"ObjectContentSummaryEventData")]
    internal class ObjectContentSummaryEventData : ProtoBuf.IExtensible
    {
      public ObjectContentSummaryEventData() {}
        
      private AgentEventData _parent;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AgentEventData parent
      {
        get { return _parent; }
        set { _parent = value; }
      }
      /// <summary>
      /// Reads as 0 when absent, so check affectedEntityAddIdSpecified before treating 0 as a real
      /// identifier.
      /// </summary>
      private long? _affectedEntityAddId;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"affectedEntityAddId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        // For example, with no value stored, setting the flag true makes the field 0 and present;
        // with 17 stored, setting it true keeps 17, and setting it false clears it.
        set { if (value == (_affectedEntityAddId == null)) _affectedEntityAddId = value ? this.affectedEntityAddId : (long?)null; }
      }
      /// <summary>
      /// Both helpers go through the Specified flag, so the check and the reset agree with it.
      /// </summary>
      private bool shouldSerializeaffectedEntityAddId() { return affectedEntityAddIdSpecified; }
      private void resetaffectedEntityAddId() { affectedEntityAddIdSpecified = false; }

        global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
