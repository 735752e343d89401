/*
 * Internal, standalone request for application-wide configuration across tiers. Where
 * IAppAgentConfigurationRequest takes one timestamp and returns one object, this interface takes
 * string-keyed timestamp maps for transaction and custom exit point configuration. It returns
 * string-keyed maps of BT excludes, match points and exit point definitions. Error, data gatherer
 * and info point configuration stay single-valued, and the error configuration is a
 * DotNetErrorConfiguration.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.rest.controller.request.spi
{
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.federation;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    internal interface IAppWideConfigurationRequest
    {
        void setAgentType(AgentType? agentType);

        void setAgentVersion(string version);

        // Application Configurations
        long getApplicationConfigTimestamp();

        void setApplicationConfigTimestamp(long timestamp);

        DotNetErrorConfiguration getErrorConfig();

        DataGathererConfigs getDataGathererConfigurations();

        void setDataGathererConfigTimestamp(long timestamp);

        InfoPointGathererConfigs getInfoPointGathererConfigurations();

        void setInfoPointGathererConfigTimestamp(long timestamp);

        /// <summary>
        /// Timestamps are nullable longs, one per string key.
        /// </summary>
        void setTransactionConfigurationTimeStampsByTier(ADMap<string, long?> tierVsTimestamp);

        ADMap<string, ADHashSet<ExcludedBT>> getBTNameExcludesByTier();

        ADMap<string, string> getMatchPointConfigurationsByTier();

        void setCustomExitPointDefTimestampsByTier(ADMap<string, long?> tierVsTimestamp);

        ADMap<string, CustomExitPointDefinitons> getCustomExitPointDefinitonsByTier();

        IHttpExecutionResponse sendRequest();
    }
}
