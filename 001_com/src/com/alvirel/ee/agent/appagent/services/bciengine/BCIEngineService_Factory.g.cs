using System;
using com.alvirel.ee.agent.appagent.services.bciengine;
using dagger.@internal;
using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    /// <summary>
    /// A {@link Factory} for creating instances of {@link Service} objects.
    /// </summary>
    public sealed class BCIEngineService_Factory : Factory<BCIEngineService>, IServiceProvider<BCIEngineService>
    {
        public BCIEngineService_Factory()
        {
        }

        public BCIEngineService Get()
        {
            return new BCIEngineService();
        }

        /// <summary>
        /// Creates a new {@link Factory} for instances of BCIEngineService.
        /// </summary>
        /// <returns> a new factory for instances of BCIEngineService</returns>
        public static Factory<BCIEngineService> create()
        {
            return new BCIEngineService_Factory();
        }
    }
}
