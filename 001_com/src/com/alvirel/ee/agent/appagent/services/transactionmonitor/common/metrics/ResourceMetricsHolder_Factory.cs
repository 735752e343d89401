/*
 * Dependency-injection factory that returns a newly constructed ResourceMetricsHolder on every Get
 * call. create returns the factory typed as the dagger Factory, and the same object also serves as
 * a service provider.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    public sealed class ResourceMetricsHolder_Factory : dagger.@internal.Factory<ResourceMetricsHolder>, AlviRel.Common.IServiceProvider<ResourceMetricsHolder>
    {
        public ResourceMetricsHolder_Factory()
        {
        }


        public ResourceMetricsHolder Get()
        {
            return new ResourceMetricsHolder();
        }

        public static Factory<ResourceMetricsHolder> create()
        {
            return new ResourceMetricsHolder_Factory();
        }
    }
}
