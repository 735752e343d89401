/*
 * Creates TransactionSnapshotService instances in two stages: first constructor injection from
 * seven providers, then member injection through a MembersInjector. The providers and the injector
 * are stored once as read-only fields, and Get runs both stages on every call, producing a fresh
 * service each time. One provider supplies the TransactionSnapshotServiceConfig that the companion
 * config factory builds. SnapshotPolicyHandler appears both as a direct argument here and among
 * the config's own dependencies, and whether those are one object is decided by the providers.
 * create is a static shortcut that wraps the constructor and returns the factory as Factory.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.jmxservice;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.configuration.spi;
using dagger;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
	public sealed class TransactionSnapshotService_Factory : Factory<TransactionSnapshotService>, IServiceProvider<TransactionSnapshotService>
	{
		/// <summary>
		/// Applied only after construction, so anything it sets on the service is not yet available
		/// while the service's constructor runs.
		/// </summary>
		private readonly MembersInjector<TransactionSnapshotService> transactionSnapshotServiceMembersInjector;
		private readonly IServiceProvider<IBCIEngineService> bciEngineServiceProvider;
		private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
		private readonly IServiceProvider<AgentKernel> kernelProvider;
		private readonly IServiceProvider<IMBeanRegistrationManager> mBeanRegistrationManagerProvider;
		private readonly IServiceProvider<TransactionSnapshotServiceConfig> tsscProvider;
		private readonly IServiceProvider<DevModeConfig> devModeConfigProvider;
		private readonly IServiceProvider<SnapshotPolicyHandler> snapshotPolicyHandlerProvider;
		public TransactionSnapshotService_Factory(MembersInjector<TransactionSnapshotService> transactionSnapshotServiceMembersInjector, IServiceProvider<IBCIEngineService> bciEngineServiceProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<AgentKernel> kernelProvider, IServiceProvider<IMBeanRegistrationManager> mBeanRegistrationManagerProvider, IServiceProvider<TransactionSnapshotServiceConfig> tsscProvider, IServiceProvider<DevModeConfig> devModeConfigProvider, IServiceProvider<SnapshotPolicyHandler> snapshotPolicyHandlerProvider)
		{
			this.transactionSnapshotServiceMembersInjector = transactionSnapshotServiceMembersInjector;
			this.bciEngineServiceProvider = bciEngineServiceProvider;
			this.schedulerManagerProvider = schedulerManagerProvider;
			this.kernelProvider = kernelProvider;
			this.mBeanRegistrationManagerProvider = mBeanRegistrationManagerProvider;
			this.tsscProvider = tsscProvider;
			this.devModeConfigProvider = devModeConfigProvider;
			this.snapshotPolicyHandlerProvider = snapshotPolicyHandlerProvider;
		}

		public TransactionSnapshotService Get()
		{
			// The seven providers are resolved first, in parameter order, to build the service.
			// injectMembers then receives the injector and that instance, and Get returns whatever
			// injectMembers hands back.
			return MembersInjectors.injectMembers<TransactionSnapshotService>(transactionSnapshotServiceMembersInjector, new TransactionSnapshotService(bciEngineServiceProvider.Get(), schedulerManagerProvider.Get(), kernelProvider.Get(), mBeanRegistrationManagerProvider.Get(), tsscProvider.Get(), devModeConfigProvider.Get(), snapshotPolicyHandlerProvider.Get()));
		}

		public static Factory<TransactionSnapshotService> create(MembersInjector<TransactionSnapshotService> transactionSnapshotServiceMembersInjector, IServiceProvider<IBCIEngineService> bciEngineServiceProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<AgentKernel> kernelProvider, IServiceProvider<IMBeanRegistrationManager> mBeanRegistrationManagerProvider, IServiceProvider<TransactionSnapshotServiceConfig> tsscProvider, IServiceProvider<DevModeConfig> devModeConfigProvider, IServiceProvider<SnapshotPolicyHandler> snapshotPolicyHandlerProvider)
		{
			return new TransactionSnapshotService_Factory(transactionSnapshotServiceMembersInjector, bciEngineServiceProvider, schedulerManagerProvider, kernelProvider, mBeanRegistrationManagerProvider, tsscProvider, devModeConfigProvider, snapshotPolicyHandlerProvider);
		}
	}

}
