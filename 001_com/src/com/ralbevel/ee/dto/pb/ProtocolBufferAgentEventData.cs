/*
 * A top-level batch message that groups event records by kind into separate repeated fields. One
 * serialized payload can therefore carry any mix of ActivityTraceEventData, BTEventData,
 * MachineEventData, ObjectContentSummaryEventData, DiagnosticSessionEventData and plain
 * AgentEventData records.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"ProtocolBufferAgentEventData")]
    internal class ProtocolBufferAgentEventData : global::ProtoBuf.IExtensible
    {
      public ProtocolBufferAgentEventData() {}

      /// <summary>
      /// Numbering starts at 2 and tag 1 is unused; each tag must stay fixed so that previously
      /// written payloads decode into the right list.
      /// </summary>
      private readonly List<ActivityTraceEventData> _aedList = new List<ActivityTraceEventData>();
      [global::ProtoBuf.ProtoMember(2, Name = @"aedList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<ActivityTraceEventData> aedList
      {
        get { return _aedList; }
      }
      private readonly List<BTEventData> _bteList = new List<BTEventData>();
      [global::ProtoBuf.ProtoMember(3, Name = @"bteList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<BTEventData> bteList
      {
        get { return _bteList; }
      }
      private readonly List<MachineEventData> _medList = new List<MachineEventData>();
      [global::ProtoBuf.ProtoMember(4, Name = @"medList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<MachineEventData> medList
      {
        get { return _medList; }
      }
      private readonly List<ObjectContentSummaryEventData> _oedList = new List<ObjectContentSummaryEventData>();
      [global::ProtoBuf.ProtoMember(5, Name = @"oedList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<ObjectContentSummaryEventData> oedList
      {
        get { return _oedList; }
      }
      private readonly List<DiagnosticSessionEventData> _dedList = new List<DiagnosticSessionEventData>();
      [global::ProtoBuf.ProtoMember(6, Name = @"dedList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<DiagnosticSessionEventData> dedList
      {
        get { return _dedList; }
      }
      /// <summary>
      /// Holds plain AgentEventData records, while the wrapper types in the other lists each carry
      /// their own AgentEventData as a nested parent.
      /// </summary>
      private readonly List<AgentEventData> _agentedList = new List<AgentEventData>();
      [global::ProtoBuf.ProtoMember(7, Name = @"agentedList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<AgentEventData> agentedList
      {
        get { return _agentedList; }
      }

        /// <summary>
        /// Keeps any tags not declared in this contract, so a read-then-write round trip does not
        /// drop them; it is allocated only on demand.
        /// </summary>
        global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
