/*
 * Internal extension of IAppAgentConfigurationRequest that adds two members. One reads the agent's
 * supported features as a single AgentSupportedFeatures object, where the parent only accepts them
 * as a map. The other sets tags from a TagInfoSet.
 */
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi.controller
{
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.federation;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;
    using com.alvirel.ee.rest.controller.request.spi;
    using com.alvirel.ee.util.csspecific.collections;

    internal interface IAppAgentControllerConfigurationRequest : IAppAgentConfigurationRequest
    {
        AgentSupportedFeatures getAgentSupportedFeatures();
        void setTags(TagInfoSet tagInfoSet);
    }
}
