using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi.controller
{

    /// <summary>
    /// Common interface for controller requests related to config channels.
    /// </summary>
    public interface IAgentControllerRequest
    {

        /// <summary>
        /// The node id is a string here, though other requests use numeric ids.
        /// </summary>
        void setComponentNodeId(string nodeID);

        IHttpExecutionResponse sendRequest();

        /// <summary>
        /// Text form of the payload, for example for logging.
        /// </summary>
        string toStringPayload();

     }
}
