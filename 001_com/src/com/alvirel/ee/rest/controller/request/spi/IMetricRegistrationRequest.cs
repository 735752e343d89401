/*
 * Declares a request that takes raw metric identifiers with a nullable agent type, sends over
 * HTTP, and exposes results as a string map of registered metrics, a set of invalid ones, output
 * text and an integer code.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi
{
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
