/*
 * Builds TransactionSnapshotServiceConfig objects on demand from six providers, one for each
 * constructor argument. The providers are captured once and kept read-only. Get resolves all six
 * and calls the constructor, so each call yields a new config object, while the components inside
 * it are whatever the providers return. The static create method returns the factory typed as
 * Factory, and nothing here calls configure on the result.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.rsd;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
	public sealed class TransactionSnapshotServiceConfig_Factory : Factory<TransactionSnapshotServiceConfig>, IServiceProvider<TransactionSnapshotServiceConfig>
	{
		private readonly IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider;
		private readonly IServiceProvider<RequestSegmentDataReporter> rsdReporterProvider;
		private readonly IServiceProvider<TopBackendsProcessor> topBackendsProcessorProvider;
		private readonly IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider;
		private readonly IServiceProvider<SnapshotPolicyHandler> snapshotPolicyHandlerProvider;
		private readonly IServiceProvider<SqlCacheHolder> sqlCacheHolderProvider;
		public TransactionSnapshotServiceConfig_Factory(IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider, IServiceProvider<RequestSegmentDataReporter> rsdReporterProvider, IServiceProvider<TopBackendsProcessor> topBackendsProcessorProvider, IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider, IServiceProvider<SnapshotPolicyHandler> snapshotPolicyHandlerProvider, IServiceProvider<SqlCacheHolder> sqlCacheHolderProvider)
		{
			this.rsdQueueProvider = rsdQueueProvider;
			this.rsdReporterProvider = rsdReporterProvider;
			this.topBackendsProcessorProvider = topBackendsProcessorProvider;
			this.jdbcConfigurationProvider = jdbcConfigurationProvider;
			this.snapshotPolicyHandlerProvider = snapshotPolicyHandlerProvider;
			this.sqlCacheHolderProvider = sqlCacheHolderProvider;
		}

		/// <summary>
		/// The providers are asked in constructor-parameter order, queue first and SQL cache holder
		/// last. The config is returned unconfigured, so a caller still has to call configure with
		/// a PropertyReader before the components reflect any properties.
		/// </summary>
		public TransactionSnapshotServiceConfig Get()
		{
			return new TransactionSnapshotServiceConfig(rsdQueueProvider.Get(), rsdReporterProvider.Get(), topBackendsProcessorProvider.Get(), jdbcConfigurationProvider.Get(), snapshotPolicyHandlerProvider.Get(), sqlCacheHolderProvider.Get());
		}

		/// <summary>
		/// Only forwards its arguments to the constructor; each call makes a separate factory that
		/// shares the same providers.
		/// </summary>
		public static Factory<TransactionSnapshotServiceConfig> create(IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider, IServiceProvider<RequestSegmentDataReporter> rsdReporterProvider, IServiceProvider<TopBackendsProcessor> topBackendsProcessorProvider, IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider, IServiceProvider<SnapshotPolicyHandler> snapshotPolicyHandlerProvider, IServiceProvider<SqlCacheHolder> sqlCacheHolderProvider)
		{
			return new TransactionSnapshotServiceConfig_Factory(rsdQueueProvider, rsdReporterProvider, topBackendsProcessorProvider, jdbcConfigurationProvider, snapshotPolicyHandlerProvider, sqlCacheHolderProvider);
		}
	}

}
