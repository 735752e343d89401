/*
 * Transient event upload request: events are added as a list and can be read back, along with one
 * timestamp and a set of closed session ids, and the request is sent through IAgentRequest.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using System;
    using System.Collections.Generic;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;
    using com.alvirel.ee.util.csspecific.collections;

    public interface ITransientEventDataRequest : IAgentRequest
    {
        void addEvents(IList<TransientEventData> eventData);

        IList<TransientEventData> getEvents();

        void setTimestamp(DateTime date);

        void addClosedSessionIds(ADHashSet<string> closedSessionIds);
    }
}
