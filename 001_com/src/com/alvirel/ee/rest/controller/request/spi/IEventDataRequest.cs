using System;
using System.Collections.Generic;
using com.alvirel.ee.events;

namespace com.alvirel.ee.rest.controller.request.spi
{

    /// <summary>
    /// Request to send event data to the controller.
    /// </summary>
    public interface IEventDataRequest : IAgentRequest, IAppAgentRequest, IEventDataRequestLanguageSpecific
    {

        /// <summary>
        /// Timestamp applied to the events in this request; DateTime carries no time zone rule
        /// here, so callers must agree on one.
        /// </summary>
        void setTimestamp(DateTime timestamp);
    }

    /// <summary>
    /// Kept apart from IEventDataRequest so the generic addEvents can be implemented in its own
    /// language-specific type.
    /// </summary>
    public interface IEventDataRequestLanguageSpecific
    {

        /// <summary>
        /// Add events to this request.
        /// </summary>
        /// <param name="eventData"> events to send </param>
        void addEvents<T>(IList<T> eventData) where T : AgentEventData;
    }
}
