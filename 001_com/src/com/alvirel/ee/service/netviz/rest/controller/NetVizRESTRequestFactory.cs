/*
 * Builds NetViz controller configuration requests. One form is started from the agent's shared
 * controller communicator, using the machine ID and account key read from the configuration
 * channel. The other wraps an HTTP response that has already been received.
 */
namespace com.alvirel.ee.service.netviz.rest.controller
{
    using DotNetAgent = com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
    using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
    using INetVizControllerConfigurationRequest = com.alvirel.ee.rest.controller.request.spi.controller.INetVizControllerConfigurationRequest;
    using NetVizControllerConfigurationRequest = com.ralbevel.ee.rest.controller.request.spi.NetVizControllerConfigurationRequest;
    using IHttpExecutionResponse = com.alvirel.ee.util.spi.IHttpExecutionResponse;
    using AlviRel.Log;

    public class NetVizRESTRequestFactory : INetVizRESTRequestFactory
    {

        public INetVizControllerConfigurationRequest getNetVizConfigurationRequest(IConfigurationChannel agentConfigChannel, ILogger logger)
        {
            // The machine ID and account key are read from the channel each time a request is
            // built, not stored in this factory.
            return new NetVizControllerConfigurationRequest(DotNetAgent.ControllerCommunicator, agentConfigChannel.getMachineID(), agentConfigChannel.getAccountKey(), logger);

        }

        public INetVizControllerConfigurationRequest getNetVizConfigurationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return new NetVizControllerConfigurationRequest(response, logger);
        }

    }
}
