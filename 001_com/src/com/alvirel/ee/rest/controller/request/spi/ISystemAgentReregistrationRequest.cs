using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi
{

    /// <summary>
    /// Request for retrieving the current Machine Agent for application.
    /// </summary>
    /// 

    public interface ISystemAgentReregistrationRequest
    {
        /// <summary>
        /// Is a Server Oriented System Agent re-registration requested?
        /// </summary>
        bool isSystemAgentReregistrationRequested();

        /// <summary>
        /// Ticket for re-registering the node; relevant when isSystemAgentReregistrationRequested
        /// returns true.
        /// </summary>
        ReregisterNodeTicket getReregisterNodeTicket();

        /// <summary>
        /// Sends this request.
        /// </summary>
        /// <returns> the ControllerResponse. </returns>
        IHttpExecutionResponse sendRequest();
    }
}
