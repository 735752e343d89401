/*
 * Declares a request that carries lists of transient events and sets of closed session IDs, with a
 * timestamp, and combines both agent request base interfaces.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.rest.controller.request.spi
{
    public interface ITransientEventDataRequest : IAgentRequest, IAppAgentRequest
    {
        void addEvents(IList<TransientEventData> eventData);
        IList<TransientEventData> getEvents();
        void setTimestamp(DateTime date);
        void addClosedSessionIds(ADHashSet<string> closedSessionIds);
    }
}
