/*
 * Creates RequestSegmentDataReporter objects from three providers: the agent scheduler manager,
 * the request segment data queue and the snapshot queue. Each Get resolves all three, in that
 * order, and passes them to a new reporter, so the reporter is tied to whatever queue instances
 * those providers return.
 */
using System.Runtime.CompilerServices;
using dagger.@internal;

using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
    public sealed class RequestSegmentDataReporter_Factory : Factory<RequestSegmentDataReporter>, IServiceProvider<RequestSegmentDataReporter>
    {
        private readonly IServiceProvider<configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;
        private readonly IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider;
        private readonly IServiceProvider<SnapshotQueue> snapshotQueueProvider;

        public RequestSegmentDataReporter_Factory(IServiceProvider<configuration.spi.IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider, IServiceProvider<SnapshotQueue> snapshotQueueProvider)
        {
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.rsdQueueProvider = rsdQueueProvider;
            this.snapshotQueueProvider = snapshotQueueProvider;
        }

        public RequestSegmentDataReporter Get()
        {
            return new RequestSegmentDataReporter(this.schedulerManagerProvider.Get(), this.rsdQueueProvider.Get(), this.snapshotQueueProvider.Get());
        }

        /// <summary>
        /// Returns a new factory over the given providers. The providers are stored as they are and
        /// are not called until Get.
        /// </summary>
        public static Factory<RequestSegmentDataReporter> create(IServiceProvider<configuration.spi.IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider, IServiceProvider<SnapshotQueue> snapshotQueueProvider)
        {
            return new RequestSegmentDataReporter_Factory(schedulerManagerProvider, rsdQueueProvider, snapshotQueueProvider);
        }
    }
}
