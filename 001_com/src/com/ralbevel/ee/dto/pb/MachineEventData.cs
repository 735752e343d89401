/*
 * Attaches a single optional machine identifier to a nested AgentEventData parent, using the same
 * nullable-field and Specified-flag pattern as the parent message.
 */
using System;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"MachineEventData")]
    internal class MachineEventData : ProtoBuf.IExtensible
    {
      public MachineEventData() {}
        
      private AgentEventData _parent;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AgentEventData parent
      {
        get { return _parent; }
        set { _parent = value; }
      }
      /// <summary>
      /// Null means no identifier was sent; the getter then yields 0, so a real machine ID of 0 can
      /// only be told apart through machineIDSpecified.
      /// </summary>
      private long? _machineID;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"machineID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long machineID
      {
        get { return _machineID ?? default(long); }
        set { _machineID = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
      public bool machineIDSpecified
      {
        get { return _machineID != null; }
        // Setting true on an unset field stores 0 as a present value, and setting false on a set
        // field drops it to null; a call that matches the current state changes nothing.
        set { if (value == (_machineID == null)) _machineID = value ? this.machineID : (long?)null; }
      }
      private bool ShouldSerializeMachineID() { return machineIDSpecified; }
      private void ResetMachineID() { machineIDSpecified = false; }

        global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
