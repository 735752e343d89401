/*
 * Produces RSDSizeCalculator objects on demand. It holds a provider for the Instrumentation
 * wrapper, and on every Get it fetches one from that provider and hands it to a new calculator.
 */
using System.Runtime.CompilerServices;
using dagger.@internal;

using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
    public sealed class RSDSizeCalculator_Factory : Factory<RSDSizeCalculator>, IServiceProvider<RSDSizeCalculator>
    {
        private readonly IServiceProvider<AlviRel.Utils.Wrappers.Instrumentation> instrumentationProvider;

        public RSDSizeCalculator_Factory(IServiceProvider<AlviRel.Utils.Wrappers.Instrumentation> instrumentationProvider)
        {
            this.instrumentationProvider = instrumentationProvider;
        }

        public RSDSizeCalculator Get()
        {
            return new RSDSizeCalculator(this.instrumentationProvider.Get());
        }

        /// <summary>
        /// Wraps construction so callers can get the factory through its Factory interface without
        /// naming the concrete class.
        /// </summary>
        public static Factory<RSDSizeCalculator> create(IServiceProvider<AlviRel.Utils.Wrappers.Instrumentation> instrumentationProvider)
        {
            return new RSDSizeCalculator_Factory(instrumentationProvider);
        }
    }
}
