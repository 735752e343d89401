/*
 * Builds PendingRSDQueue instances for dagger-style injection. The constructor stores a provider
 * of RequestSegmentDataProcessor, and each Get call asks that provider for a processor and passes
 * it to a new queue.
 */
using System.Runtime.CompilerServices;
using dagger.@internal;

using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
    public sealed class PendingRSDQueue_Factory : Factory<PendingRSDQueue>, IServiceProvider<PendingRSDQueue>
    {
        private readonly IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider;

        public PendingRSDQueue_Factory(IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider)
        {
            this.rsdProcessorProvider = rsdProcessorProvider;
        }

        public PendingRSDQueue Get()
        {
            return new PendingRSDQueue(this.rsdProcessorProvider.Get());
        }

        /// <summary>
        /// Static entry point that returns the same factory the public constructor would build.
        /// </summary>
        public static Factory<PendingRSDQueue> create(IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider)
        {
            return new PendingRSDQueue_Factory(rsdProcessorProvider);
        }
    }
}
