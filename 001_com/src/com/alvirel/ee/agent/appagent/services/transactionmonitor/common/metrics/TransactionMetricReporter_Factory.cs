/*
 * Dependency-injection factory that returns a newly constructed TransactionMetricReporter on every
 * Get call. create returns the factory typed as the dagger Factory, and the same object also
 * serves as a service provider.
 */
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    public sealed class TransactionMetricReporter_Factory : dagger.@internal.Factory<TransactionMetricReporter>, AlviRel.Common.IServiceProvider<TransactionMetricReporter>
    {
        public TransactionMetricReporter_Factory()
        {
        }


        public TransactionMetricReporter Get()
        {
            return new TransactionMetricReporter();
        }

        public static Factory<TransactionMetricReporter> create()
        {
            return new TransactionMetricReporter_Factory();
        }
    }
}
