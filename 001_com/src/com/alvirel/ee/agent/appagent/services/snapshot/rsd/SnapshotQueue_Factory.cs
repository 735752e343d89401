using System.Runtime.CompilerServices;
using dagger.@internal;

using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
    /// <summary>
    /// Builds a SnapshotQueue over the configuration channel and the request segment queue.
    /// </summary>
    public sealed class SnapshotQueue_Factory : Factory<SnapshotQueue>, IServiceProvider<SnapshotQueue>
    {
        private readonly IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider;
        private readonly IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider;

        public SnapshotQueue_Factory(IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider, IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider)
        {
            this.configChannelProvider = configChannelProvider;
            this.rsdQueueProvider = rsdQueueProvider;
        }

        /// <summary>
        /// The request segment queue comes from its provider on every call, so sharing depends on
        /// that binding.
        /// </summary>
        public SnapshotQueue Get()
        {
            return new SnapshotQueue(this.configChannelProvider.Get(), this.rsdQueueProvider.Get());
        }

        public static Factory<SnapshotQueue> create(IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider, IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider)
        {
            return new SnapshotQueue_Factory(configChannelProvider, rsdQueueProvider);
        }
    }
}
