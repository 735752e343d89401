/*
 * Builds a protocol-buffer request that carries agent events. The request constructor creates the
 * payload, so `setTimestamp` can add its entry right away. `addEvents` picks a branch for each
 * event by its exact runtime type. In that branch `Convert` fills the shared fields, and the
 * subtype fields are added before the message goes into the matching list of `pb_eds`.
 * `preparePayload` then serializes `pb_eds` in one piece under "agent-events". The back-off helper
 * and the error counter are static, so every instance of this class reads and updates the same
 * failure state through the four overridden hooks.
 */
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.atomic;
using AlviRel.Utils.Communication;
using com.alvirel.ee.events;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
using System;
using AlviRel.Controller_api.Communication.Http;
using com.alvirel.ee.controller.api.constants;
using Com.Ralbevel.Ee.Dto.Pb;
using AlviRel.Log;



namespace com.alvirel.ee.rest.controller.request
{
    using spi;




	internal class EventDataRequest : AProtoBufControllerRequest, com.alvirel.ee.rest.controller.request.spi.IEventDataRequest, com.alvirel.ee.rest.controller.request.spi.IAgentRequest, com.alvirel.ee.rest.controller.request.spi.IAppAgentRequest, com.alvirel.ee.rest.controller.request.spi.IEventDataRequestLanguageSpecific 
{
		
		/// <summary>
		/// Passed to `ConnectionBackOffHelper` together with the error limit below; what the two
		/// numbers govern is decided inside that helper.
		/// </summary>
		private const int EVENT_DATA_MAX_CALLS_BETWEEN_ATTEMPTS = 5;
		private const int EVENT_DATA_ERROR_LIMIT = 5;
        /// <summary>
        /// Static, so one helper instance serves every event data request in the process.
        /// </summary>
        private static readonly ConnectionBackOffHelper backOffHelper = new ConnectionBackOffHelper(EVENT_DATA_MAX_CALLS_BETWEEN_ATTEMPTS, EVENT_DATA_ERROR_LIMIT);
        /// <summary>
        /// Static counter shared by all instances: a failure counted by one request is seen by the
        /// next request's back-off check, and a clear by any instance resets it for all.
        /// </summary>
        private static readonly IAgentAtomicInteger eventDataErrorCount = new AgentAtomicIntegerImpl(0);

		/// <summary>
		/// Chains to the full constructor with null node ID and null application ID, so
		/// `CreatePayload` still runs.
		/// </summary>
		public EventDataRequest(ILogger logger, HttpCommunicator controller, string machineId, string accountKey) : this(logger, controller, machineId, accountKey, null, null){}

        /// <summary>
        /// Per-instance accumulator: each `addEvents` call appends to it, and nothing here empties
        /// it.
        /// </summary>
        private ProtocolBufferAgentEventData pb_eds = new ProtocolBufferAgentEventData();

        public EventDataRequest(ILogger logger, HttpCommunicator controller, string machineId, string accountKey, string nodeIdString, string applicationId) : base(controller, machineId, accountKey, nodeIdString, applicationId, "events_PB_", logger)
        {
                        
            // The payload must exist before `setTimestamp` adds to it, so the request constructor
            // creates it here.
            CreatePayload();
        }

        /// <summary>
        /// Response-side constructor: it neither calls `CreatePayload` nor touches `pb_eds`.
        /// </summary>
        public EventDataRequest(IHttpExecutionResponse resp, ILogger logger) : base(resp, logger)
        {
         

        }

        public virtual void setTimestamp(System.DateTime timestamp)
        {
            // Milliseconds since 1970-01-01 00:00:00, with the fraction cut off by the long cast.
            // `DateTime.Kind` is not looked at. For example, 1970-01-01 00:00:01.9 gives 1999 ms,
            // written as "1999". Invariant culture keeps group separators out of the digits.
            base.Payload.AddEntry("timestamp", ((long)((timestamp - new System.DateTime(1970, 1, 1, 0, 0, 0, 0))).TotalMilliseconds).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// An event whose runtime type is none of the six types tested below, including a further
        /// subclass of one of them, matches no branch and is skipped without notice.
        /// </summary>
        public virtual void addEvents<T>(IList<T> eventData)
            where T : com.alvirel.ee.events.AgentEventData
        {
            foreach (T eventdata in eventData)
            {
                com.alvirel.ee.events.AgentEventData eventDataDTO = eventdata;

                // `GetType() ==` is an exact match, so a subtype such as `BTEventData` does not
                // land in this base branch, even though it is also an `AgentEventData`.
                if (eventDataDTO.GetType() == typeof(com.alvirel.ee.events.AgentEventData))
                {

                    Com.Ralbevel.Ee.Dto.Pb.AgentEventData agentEvents = new Com.Ralbevel.Ee.Dto.Pb.AgentEventData();
                    agentEvents = Convert(eventDataDTO);
                    
                    pb_eds.AgentedList.Add(agentEvents);
                       
                }
                else if (eventDataDTO.GetType() == typeof(com.alvirel.ee.events.ActivityTraceEventData))
                {
                    com.alvirel.ee.events.ActivityTraceEventData dtoActivityTraceEventData = eventDataDTO as com.alvirel.ee.events.ActivityTraceEventData;
                    Com.Ralbevel.Ee.Dto.Pb.ActivityTraceEventData actTraceEvents = new Com.Ralbevel.Ee.Dto.Pb.ActivityTraceEventData();
                    // `Parent` carries the fields shared by all events; each branch then adds only
                    // the fields of its own subtype.
                    actTraceEvents.Parent = Convert(eventDataDTO);

                    actTraceEvents.TraceTargetAddId = dtoActivityTraceEventData.getTraceTargetAddId();

                    pb_eds.AedList.Add(actTraceEvents);
                }
                else if (eventDataDTO.GetType() == typeof(com.alvirel.ee.events.BTEventData))
                {
                    com.alvirel.ee.events.BTEventData dtoBTEventData = eventDataDTO as com.alvirel.ee.events.BTEventData;
                    Com.Ralbevel.Ee.Dto.Pb.BTEventData btEvents = new Com.Ralbevel.Ee.Dto.Pb.BTEventData();

                    btEvents.Parent = Convert(eventDataDTO);

                    // Each business transaction ID is copied one by one into the repeated field.
                    foreach (long item in dtoBTEventData.getBtIDs())
                    {
                        btEvents.BtIDs.Add(item);
                    }

                   
                    pb_eds.BteList.Add(btEvents);
                }
                else if (eventDataDTO.GetType() == typeof(com.alvirel.ee.events.DiagnosticSessionEventData))
                {
                    com.alvirel.ee.events.DiagnosticSessionEventData dtoDiagnosticSessionEventData = eventDataDTO as com.alvirel.ee.events.DiagnosticSessionEventData;
                    Com.Ralbevel.Ee.Dto.Pb.DiagnosticSessionEventData diagnosticSessionEvents = new Com.Ralbevel.Ee.Dto.Pb.DiagnosticSessionEventData();

                    diagnosticSessionEvents.Parent = Convert(eventDataDTO);


                    foreach (long item in dtoDiagnosticSessionEventData.getBusinessTransactionIds())
                    {
                        diagnosticSessionEvents.BusinessTransactionIds.Add(item);
                    }

                     // Diagnostic session events keep their business transaction IDs in a separate
                     // list from the BT event IDs above.
                     pb_eds.DedList.Add(diagnosticSessionEvents);
                }
                else if (eventDataDTO.GetType() == typeof(com.alvirel.ee.events.MachineEventData))
                {
                    com.alvirel.ee.events.MachineEventData dtoMachineEventData = eventDataDTO as com.alvirel.ee.events.MachineEventData;
                    Com.Ralbevel.Ee.Dto.Pb.MachineEventData  machineEvents = new Com.Ralbevel.Ee.Dto.Pb.MachineEventData();

                    machineEvents.Parent = Convert(eventDataDTO);

                    // The machine ID is the only field added on top of the shared `Parent` fields.
                    machineEvents.MachineID = dtoMachineEventData.getMachineID();

                    pb_eds.MedList.Add(machineEvents);
                }
                else if (eventDataDTO.GetType() == typeof(com.alvirel.ee.events.ObjectContentSummaryEventData))
                {
                    com.alvirel.ee.events.ObjectContentSummaryEventData dtoObjectContentSummaryEventData = eventDataDTO as com.alvirel.ee.events.ObjectContentSummaryEventData;
                    Com.Ralbevel.Ee.Dto.Pb.ObjectContentSummaryEventData objectContentSummaryEvents = new Com.Ralbevel.Ee.Dto.Pb.ObjectContentSummaryEventData();

                    objectContentSummaryEvents.Parent = Convert(eventDataDTO);
                    objectContentSummaryEvents.AffectedEntityAddId =     dtoObjectContentSummaryEventData.getAffectedEntityAddId();

                    pb_eds.OedList.Add(objectContentSummaryEvents);
                }
            }

        }

        /// <summary>
        /// Maps the fields that every event type shares. Null strings become empty strings, because
        /// Google.Protobuf string fields reject null. Each map entry's value is stored as the
        /// serialized bytes of its own `StringPB` message rather than as a plain string.
        /// </summary>
        private static Com.Ralbevel.Ee.Dto.Pb.AgentEventData Convert(com.alvirel.ee.events.AgentEventData aed)
        {
            Com.Ralbevel.Ee.Dto.Pb.AgentEventData out_aed = new Com.Ralbevel.Ee.Dto.Pb.AgentEventData();
            out_aed.Archived = aed.isArchived();

            ADMap<string, EventCorrelationType?> inMap = aed.getCorrelationMap();
            // A null map leaves `CorrelationMap` unset, which is different from an empty `Entries`
            // message.
            if (inMap != null)
            {
                out_aed.CorrelationMap = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries();
                foreach (string key in inMap.Keys)
                {
                    Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry ent = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry();
                    // A null key is sent as an empty string; two entries can then share the empty
                    // key.
                    ent.Key = key != null ? key : string.Empty;
                    Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB val = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB();
                    // The value is a nullable enum; calling `ToString` on a nullable without a
                    // value yields an empty string, otherwise the enum name.
                    val.Entry = inMap.get(key).ToString();
                    ent.Value = Google.Protobuf.ByteString.CopyFrom(ProtobufPayload.Convert<Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB>(val));
                    out_aed.CorrelationMap.Entry.Add(ent);
                }
            }

            out_aed.EndTime = aed.getEndTime();

            // Each error ID is unwrapped from `long?` into the repeated long field.
            foreach (long? errid in aed.getErrorIDs())
            {
                long l = errid.Value;
                out_aed.ErrorIDs.Add(l);
            }

            ADMap<string, string> evDetails = aed.getEventDetails();

            if (evDetails != null)
            {
                out_aed.EventDetails = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries();
                foreach (string key in evDetails.Keys)
                {
                    Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry ent = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry();

                    ent.Key = key != null ? key : string.Empty;
                    Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB val = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB();
                    // A null detail value is sent as an empty string inside its `StringPB`
                    // wrapper.
                    val.Entry = evDetails.get(key) != null ? evDetails.get(key) : string.Empty;
                    ent.Value = Google.Protobuf.ByteString.CopyFrom(ProtobufPayload.Convert<Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB>(val));
                    out_aed.EventDetails.Entry.Add(ent);
                }
            }

            out_aed.Guid = aed.getGuid() != null ? aed.getGuid() : string.Empty;

            out_aed.SubType = aed.getSubType() != null ? aed.getSubType() : string.Empty;

            out_aed.Summary = aed.getSummary() != null ? aed.getSummary() : string.Empty;

            out_aed.Timestamp = aed.getTimestamp();

            // The severity is only set when present; otherwise the field keeps its protobuf
            // default.
            if (aed.getNotificationSeverity() != null)
            {
                out_aed.NotificationSeverity = aed.getNotificationSeverity().ToString();
            }

            // The single triggered entity and the list of triggered entities are copied
            // independently, so both may be sent.
            com.alvirel.ee.controller.api.dto.EntityDefinition ed = aed.getTriggeredEntity();
            if (ed != null)
            {
                out_aed.TriggeredEntity = new Com.Ralbevel.Ee.Dto.Pb.EntityDefinition();
                out_aed.TriggeredEntity.EntityId = ed.getEntityId();
                out_aed.TriggeredEntity.EntityType = ed.getEntityType().ToString();
            }

            IList<com.alvirel.ee.controller.api.dto.EntityDefinition> triggeredEntities = aed.getTriggeredEntities();
            if (triggeredEntities != null) {
                foreach (com.alvirel.ee.controller.api.dto.EntityDefinition te in triggeredEntities)
                {
                    Com.Ralbevel.Ee.Dto.Pb.EntityDefinition pbEntityDef = new Com.Ralbevel.Ee.Dto.Pb.EntityDefinition();
                    pbEntityDef.EntityId = te.getEntityId();
                    pbEntityDef.EntityType = te.getEntityType().ToString();
                    out_aed.TriggeredEntities.Add(pbEntityDef);
                }
            }

            // The event type is sent as its enum name string.
            out_aed.Type = aed.getType().ToString();

            return out_aed;
        }


        /// <summary>
        /// Serializes `pb_eds` as it stands at this moment, so events added after this call are not
        /// part of the bytes already placed in the payload.
        /// </summary>
        protected override void preparePayload()
        {
            Payload.AddEntry("agent-events", ProtobufPayload.Convert<ProtocolBufferAgentEventData>(pb_eds));
        }
		
		/// <summary>
		/// Delegates to the static helper with the error count the base class passes in.
		/// </summary>
		protected override bool  isRequestOverConnectionLimit(int errorCount)
		{
			return backOffHelper.isRequestOverConnectionLimit(errorCount);
		}
		
		/// <summary>
		/// Counting goes through the shared atomic counter, so concurrent requests do not lose
		/// increments.
		/// </summary>
		protected override void  incrementErrorCount()
		{
			eventDataErrorCount.incrementAndGet();

		}
		
		protected override void  clearErrorCount()
		{
			eventDataErrorCount.set(0);
		}
		 
		protected override int getErrorCount()
		{
			return eventDataErrorCount.get();
		}
	}

}
