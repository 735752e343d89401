/*
 * Supplies RequestSegmentDataProcessor instances from two injected providers, one for the error
 * processor and one for the error registry. The providers are kept as given and are not queried
 * until Get runs, so each Get pulls new values from both and constructs a new processor with them.
 */
using System.Runtime.CompilerServices;
using dagger.@internal;

using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
    public sealed class RequestSegmentDataProcessor_Factory : Factory<RequestSegmentDataProcessor>, IServiceProvider<RequestSegmentDataProcessor>
    {
        private readonly IServiceProvider<services.transactionmonitor.error.common.ErrorProcessor> errorProcessorProvider;
        private readonly IServiceProvider<services.transactionmonitor.error.common.ErrorRegistry> errorRegistryProvider;

        public RequestSegmentDataProcessor_Factory(IServiceProvider<services.transactionmonitor.error.common.ErrorProcessor> errorProcessorProvider, IServiceProvider<services.transactionmonitor.error.common.ErrorRegistry> errorRegistryProvider)
        {
            this.errorProcessorProvider = errorProcessorProvider;
            this.errorRegistryProvider = errorRegistryProvider;
        }

        /// <summary>
        /// The error processor provider is asked before the registry provider, and their results
        /// fill the processor's two constructor parameters in that order.
        /// </summary>
        public RequestSegmentDataProcessor Get()
        {
            return new RequestSegmentDataProcessor(this.errorProcessorProvider.Get(), this.errorRegistryProvider.Get());
        }

        public static Factory<RequestSegmentDataProcessor> create(IServiceProvider<services.transactionmonitor.error.common.ErrorProcessor> errorProcessorProvider, IServiceProvider<services.transactionmonitor.error.common.ErrorRegistry> errorRegistryProvider)
        {
            return new RequestSegmentDataProcessor_Factory(errorProcessorProvider, errorRegistryProvider);
        }
    }
}
