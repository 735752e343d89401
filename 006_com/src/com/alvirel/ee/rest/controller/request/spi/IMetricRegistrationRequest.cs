/*
 * Metric registration request: raw metric identifiers go in with a nullable agent type. Registered
 * metrics come back as a string-to-string map, invalid ones as a string set, along with raw
 * execution output and an execution code. It extends IAppAgentRequest rather than IAgentRequest,
 * so it declares its own sendRequest and isContextualLoggingEnabled.
 */
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.rest.controller.request.spi
{
    using System.Collections.Generic;
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;
    using com.alvirel.ee.util.csspecific.collections;

    public interface IMetricRegistrationRequest : IAppAgentRequest
    {
        IHttpExecutionResponse sendRequest();

        void setUnregisteredMetrics(IList<RawMetricIdentifier> metricList, AgentType? agentType);

        ADMap<string, string> getRegisteredMetrics();

        bool isContextualLoggingEnabled();

        ADHashSet<string> getInvalidMetrics();

        string getExecutionOutput();

        int getExecutionCode();
    }
}
