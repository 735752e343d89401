/*
 * Standalone request that tells whether re-registration is requested and holds the
 * ReregisterNodeTicket, with its own sendRequest.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    public interface ISystemAgentReregistrationRequest
    {
        bool isSystemAgentReregistrationRequested();

        ReregisterNodeTicket getReregisterNodeTicket();

        IHttpExecutionResponse sendRequest();
    }
}
