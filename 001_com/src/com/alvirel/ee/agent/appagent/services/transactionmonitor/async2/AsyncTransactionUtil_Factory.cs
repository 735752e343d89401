/*
 * Builds AsyncTransactionUtil objects for the dependency-injection graph from three providers. The
 * thread-local manager and segment-data helper are resolved on each Get call. The
 * TransactionMonitoringService provider is instead handed over wrapped by DoubleCheckHelper.lazy,
 * so it is not resolved here.
 */
using dagger.@internal;
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	public sealed class AsyncTransactionUtil_Factory : Factory<AsyncTransactionUtil>, IServiceProvider<AsyncTransactionUtil>
	{
		private readonly IServiceProvider<TransactionMonitoringService> tmsProvider;

		private readonly IServiceProvider<ThreadLocalManager> threadLocalManagerProvider;

		private readonly IServiceProvider<CurrentSegmentDataProcessorHelper> csdProcessorHelperProvider;

		public AsyncTransactionUtil_Factory(IServiceProvider<TransactionMonitoringService> tmsProvider, IServiceProvider<ThreadLocalManager> threadLocalManagerProvider, IServiceProvider<CurrentSegmentDataProcessorHelper> csdProcessorHelperProvider)
		{
			this.tmsProvider = tmsProvider;
			this.threadLocalManagerProvider = threadLocalManagerProvider;
			this.csdProcessorHelperProvider = csdProcessorHelperProvider;
		}

		/// <summary>
		/// tmsProvider.Get is never called in this method, and the constructed object receives the
		/// lazy wrapper in its place. Each call returns a new object.
		/// </summary>
		public AsyncTransactionUtil Get()
		{
			return new AsyncTransactionUtil(DoubleCheckHelper.lazy(tmsProvider), threadLocalManagerProvider.Get(), csdProcessorHelperProvider.Get());
		}

		public static Factory<AsyncTransactionUtil> create(IServiceProvider<TransactionMonitoringService> tmsProvider, IServiceProvider<ThreadLocalManager> threadLocalManagerProvider, IServiceProvider<CurrentSegmentDataProcessorHelper> csdProcessorHelperProvider)
		{
			return new AsyncTransactionUtil_Factory(tmsProvider, threadLocalManagerProvider, csdProcessorHelperProvider);
		}
	}
}
