/*
 * Event upload request: one timestamp plus events added through the generic addEvents of
 * IEventDataRequestLanguageSpecific, sent through IAgentRequest.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using System;
    using com.alvirel.ee.controller;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    public interface IEventDataRequest : IAgentRequest, IEventDataRequestLanguageSpecific
    {
        void setTimestamp(DateTime timestamp);
    }
}
