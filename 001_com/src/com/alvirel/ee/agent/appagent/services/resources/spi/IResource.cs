/*
 * Named resource that checks metric type support and reports ownership time for a passed object.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.resources.spi
{
    public interface IResource
    {
        string getName();

        bool isSupportedMetricType(string metricType);

        long getTimeResourceOwned(Object realResource);

        string getResourceOwnedMetricTypeString();
    }
}
