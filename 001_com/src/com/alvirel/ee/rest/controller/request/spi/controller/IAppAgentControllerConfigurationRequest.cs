namespace com.alvirel.ee.rest.controller.request.spi.controller
{

    /// <summary>
    /// request to sent to the agent configuration channel
    /// </summary>
    internal interface IAppAgentControllerConfigurationRequest : IAppAgentConfigurationRequest
    {

        /// <summary>
        /// Features this agent reports as supported on the configuration channel.
        /// </summary>
        AgentSupportedFeatures getAgentSupportedFeatures();

        /// <summary>
        /// Tags sent with the configuration request.
        /// </summary>
        void setTags(TagInfoSet tagInfoSet);
    }
}
