/*
 * Sends or receives a batch of transient events through a protobuf payload. On the sending side,
 * the logger-based constructor creates the payload, addEvents gathers events, and preparePayload
 * converts them into one TransientEventDataList entry. On the receiving side, the constructor
 * taking an HTTP response is used, and getEvents decodes that entry once and caches the result.
 */
using System;
using System.Collections.Generic;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using AlviRel.Shared.Communication.protobuf;
using AlviRel.Utils.Communication;
using com.alvirel.ee.events;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request
{
    using Pb = Com.Ralbevel.Ee.Dto.Pb;

    internal class TransientEventDataProtobufRequest : AProtoBufControllerRequest, ITransientEventDataRequest, IAgentRequest, IAppAgentRequest
    {
        private List<TransientEventData> _teds;

        public TransientEventDataProtobufRequest(ILogger logger, HttpCommunicator config, string machineId, string accountKey, string nodeId, string applicationId)
            : base(config, machineId, accountKey, nodeId, applicationId, "transient-channel_PB_", logger)
        {
            CreatePayload();
        }

        public TransientEventDataProtobufRequest(IHttpExecutionResponse http, ILogger logger)
            : base(http, logger)
        {
        }

        public void addEvents(IList<TransientEventData> eventData)
        {
            if (_teds == null)
            {
                _teds = new List<TransientEventData>();
            }
            // AddRange throws an ArgumentNullException for a null list; events from several calls
            // are kept in call order.
            _teds.AddRange(eventData);
        }

        public IList<TransientEventData> getEvents()
        {
            // A list built by addEvents is returned as is, so on the sending side this gives back
            // the added events without decoding.
            if (_teds == null)
            {
                if (Payload == null)
                {
                    // Null, not an empty list, is returned when there is no payload or no event
                    // entry.
                    return null;
                }

                byte[] data = Payload.GetFirstValueByKey("transient-events");
                if (data == null)
                {
                    return null;
                }

                Pb.TransientEventDataList eventList = ProtobufPayload.Convert<Pb.TransientEventDataList>(Pb.TransientEventDataList.Parser, data);
                List<TransientEventData> events = new List<TransientEventData>();
                foreach (Pb.TransientEventData pbEvent in eventList.Events)
                {
                    events.Add(ProtobufPayloadHelper.Convert(pbEvent));
                }
                _teds = events;
            }
            return _teds;
        }

        public void setTimestamp(DateTime timestamp)
        {
            // Subtracting 1970-01-01 gives milliseconds since that moment, and the cast truncates
            // the fraction. DateTime.Kind is not looked at, so a local time is counted as if it
            // were UTC. Example: 1970-01-01 00:00:01.5 gives 1500.
            Payload.AddEntry("timestamp", (long)(timestamp - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
        }

        public void addClosedSessionIds(ADHashSet<string> closedSessionIds)
        {
            throw new NotImplementedException("DotNet implementation not required");
        }

        protected override void preparePayload()
        {
            // With no events, nothing is written, so a receiver's getEvents returns null for such
            // a request.
            if (_teds != null && _teds.Count > 0)
            {
                Pb.TransientEventDataList eventList = new Pb.TransientEventDataList();
                foreach (TransientEventData eventData in _teds)
                {
                    eventList.Events.Add(ProtobufPayloadHelper.Convert(eventData));
                }
                Payload.AddEntry("transient-events", ProtobufPayload.Convert<Pb.TransientEventDataList>(eventList));
            }
        }
    }
}
