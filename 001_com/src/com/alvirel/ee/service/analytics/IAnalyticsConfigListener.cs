using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.service.analytics
{
    /// <summary>
    /// Callbacks for analytics configuration changes; each takes the name of the property that
    /// changed.
    /// </summary>
    public interface IAnalyticsConfigListener : IServiceConfigListenerBase
    {
        /// <summary>
        /// Receives the full new list of type conversion rules, not a difference.
        /// </summary>
        void typeConversionConfigChanged(string propertyName, IList<AnalyticsBTTypeConversionConfig> newConfig);

        /// <summary>
        /// Gets both the raw new property value and its parsed config.
        /// </summary>
        void adsConfigChanged(string propertyName, string newPropertyValue, AnalyticsDynamicServiceConfig newConfig);

        /// <summary>
        /// Indicates that the value of a node property that determines whether any analytics events should be captured by the agent has changed.
        /// </summary>
        /// <param name="value"> the current value of this node property. </param>
        void agentlessNodePropertyChanged(string propertyName, string value);
    }
}
