/*
 * Batches agent events for transport: each of the six readonly lists holds one message kind under
 * its own tag, from ActivityTraceEventData at tag 2 to plain AgentEventData at tag 7. BTEventData,
 * MachineEventData, ObjectContentSummaryEventData and DiagnosticSessionEventData elements carry
 * their common fields inside each element's Parent. Deserialization appends to the existing lists
 * and an empty list writes nothing, so a kind with no events reads back as an empty list rather
 * than null.
 */
using ProtoBuf;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="ProtocolBufferAgentEventData")]
    internal class ProtocolBufferAgentEventData : IExtensible
    {
        private IExtension extensionObject;
        private readonly List<ActivityTraceEventData> _aedList = new List<ActivityTraceEventData>();
        private readonly List<BTEventData> _bteList = new List<BTEventData>();
        private readonly List<MachineEventData> _medList = new List<MachineEventData>();
        private readonly List<ObjectContentSummaryEventData> _oedList = new List<ObjectContentSummaryEventData>();
        private readonly List<DiagnosticSessionEventData> _dedList = new List<DiagnosticSessionEventData>();
        /// <summary>
        /// Holds AgentEventData directly, without a per-kind wrapper around it.
        /// </summary>
        private readonly List<AgentEventData> _agentedList = new List<AgentEventData>();
        [ProtoMember(2, Name="aedList", DataFormat=DataFormat.Default)]
        public List<ActivityTraceEventData> AedList
        {
            get
            {
                return this._aedList;
            }
        }

        [ProtoMember(3, Name="bteList", DataFormat=DataFormat.Default)]
        public List<BTEventData> BteList
        {
            get
            {
                return this._bteList;
            }
        }

        [ProtoMember(4, Name="medList", DataFormat=DataFormat.Default)]
        public List<MachineEventData> MedList
        {
            get
            {
                return this._medList;
            }
        }

        [ProtoMember(5, Name="oedList", DataFormat=DataFormat.Default)]
        public List<ObjectContentSummaryEventData> OedList
        {
            get
            {
                return this._oedList;
            }
        }

        [ProtoMember(6, Name="dedList", DataFormat=DataFormat.Default)]
        public List<DiagnosticSessionEventData> DedList
        {
            get
            {
                return this._dedList;
            }
        }

        [ProtoMember(7, Name="agentedList", DataFormat=DataFormat.Default)]
        public List<AgentEventData> AgentedList
        {
            get
            {
                return this._agentedList;
            }
        }
        /// <summary>
        /// Keeps tags this class does not declare, so they survive a read followed by a re-write.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            IExtension result = Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            return result;
        }
    }
}
