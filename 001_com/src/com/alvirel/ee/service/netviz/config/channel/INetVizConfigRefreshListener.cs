using com.alvirel.ee.rest.controller.request.spi.controller;

namespace com.alvirel.ee.service.netviz.config.channel
{

    /// <summary>
    /// This interface must be implemented by classes that need to be notified
    /// when the controller response is received.
    /// </summary>
    /// 
    public interface INetVizConfigRefreshListener
    {
        /// <summary>
        /// This is called when the controller request needs to be updated
        /// making it request for specific data.
        /// </summary>
        /// <param name="request"> the controller request that must be updated </param>
        void updateConfigRequest(INetVizControllerConfigurationRequest request);

        /// <summary>
        /// This is called when the controller response is received
        /// </summary>
        /// <param name="response"> the processed controller response. </param>
        void processConfigResponse(INetVizControllerConfigurationRequest response);
    }
}
