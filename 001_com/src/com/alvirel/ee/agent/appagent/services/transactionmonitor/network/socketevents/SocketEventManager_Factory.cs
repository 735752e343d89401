/*
 * Builds a new SocketEventManager on each Get call from the current values of a ThreadLocalManager
 * provider and a config manager provider. The providers are only stored at construction and are
 * not asked for values until Get.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
    public sealed class SocketEventManager_Factory : Factory<SocketEventManager>, IServiceProvider<SocketEventManager>
    {
        private readonly IServiceProvider<ThreadLocalManager> managerProvider;
        private readonly IServiceProvider<IConfigManager> configManagerProvider;

        public SocketEventManager_Factory(IServiceProvider<ThreadLocalManager> managerProvider,
                                                   IServiceProvider<IConfigManager> configManagerProvider)
        {
            this.managerProvider = managerProvider;
            this.configManagerProvider = configManagerProvider;
        }

        public SocketEventManager Get()
        {
            return new SocketEventManager(managerProvider.Get(), configManagerProvider.Get());
        }

        /// <summary>
        /// Static entry point that wraps the two providers in a new factory.
        /// </summary>
        public static Factory<SocketEventManager> create(IServiceProvider<ThreadLocalManager> managerProvider,
                                                                           IServiceProvider<IConfigManager> configManagerProvider)
        {
            return new SocketEventManager_Factory(managerProvider, configManagerProvider);
        }
    }
}
