/*
 * Adds a list whose element type is any type derived from AgentEventData.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using System.Collections.Generic;
    using com.alvirel.ee.events;

    public interface IEventDataRequestLanguageSpecific
    {
        void addEvents<T>(IList<T> eventData) where T : AgentEventData;
    }
}
