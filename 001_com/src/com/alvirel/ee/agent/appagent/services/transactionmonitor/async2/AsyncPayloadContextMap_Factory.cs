/*
 * Builds AsyncPayloadContextMap objects for the dependency-injection graph from two providers, one
 * for AsyncTransactionUtil and one for HeapOptimisationConfiguration. The static create method and
 * the constructor only store the providers, and the real work happens when Get is called.
 */
using dagger.@internal;
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	public sealed class AsyncPayloadContextMap_Factory : Factory<AsyncPayloadContextMap>, IServiceProvider<AsyncPayloadContextMap>
	{
		private readonly IServiceProvider<AsyncTransactionUtil> transactionUtilProvider;

		private readonly IServiceProvider<HeapOptimisationConfiguration> heapOptimisationConfigurationProvider;

		public AsyncPayloadContextMap_Factory(IServiceProvider<AsyncTransactionUtil> transactionUtilProvider, IServiceProvider<HeapOptimisationConfiguration> heapOptimisationConfigurationProvider)
		{
			this.transactionUtilProvider = transactionUtilProvider;
			this.heapOptimisationConfigurationProvider = heapOptimisationConfigurationProvider;
		}

		/// <summary>
		/// Resolves both providers at call time, in argument order, and constructs a new map each
		/// time, so two Get calls never share one instance through this factory.
		/// </summary>
		public AsyncPayloadContextMap Get()
		{
			return new AsyncPayloadContextMap(transactionUtilProvider.Get(), heapOptimisationConfigurationProvider.Get());
		}

		public static Factory<AsyncPayloadContextMap> create(IServiceProvider<AsyncTransactionUtil> transactionUtilProvider, IServiceProvider<HeapOptimisationConfiguration> heapOptimisationConfigurationProvider)
		{
			return new AsyncPayloadContextMap_Factory(transactionUtilProvider, heapOptimisationConfigurationProvider);
		}
	}
}
