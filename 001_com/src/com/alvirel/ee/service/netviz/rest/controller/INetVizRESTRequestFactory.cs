/*
 * Builds configuration request objects in both directions: from a configuration channel before
 * sending, and from the HTTP execution response after the controller replies.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.service.netviz.rest.controller
{
    public interface INetVizRESTRequestFactory
    {

        INetVizControllerConfigurationRequest getNetVizConfigurationRequest(IConfigurationChannel agentConfigChannel, ILogger logger);


        INetVizControllerConfigurationRequest getNetVizConfigurationResponse(IHttpExecutionResponse response, ILogger logger);

    }
}
