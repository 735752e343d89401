/*
 * Service property listener that accepts every change notification and does nothing with it.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using System;

namespace com.alvirel.ee.service.analytics.config
{
    public class AnalyticsNoopServiceConfigListener : IServicePropertyListener
    {
        public virtual void servicePropertyChanged(String serviceName, String propertyName, String newPropertyValue)
        {
        }
    }
}
