/*
 * Builds ETELatencyCorrelationDelegator objects for the dependency-injection graph from a
 * configuration-channel provider and an ETELatencyCorrelationProperty provider. The constructor
 * stores both, and they are resolved only inside Get.
 */
using dagger.@internal;
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	public sealed class ETELatencyCorrelationDelegator_Factory : Factory<ETELatencyCorrelationDelegator>, IServiceProvider<ETELatencyCorrelationDelegator>
	{
		private readonly IServiceProvider<IConfigurationChannel> configChannelProvider;

		private readonly IServiceProvider<ETELatencyCorrelationProperty> eteLatencyCorrelationPropertyProvider;

		public ETELatencyCorrelationDelegator_Factory(IServiceProvider<IConfigurationChannel> configChannelProvider, IServiceProvider<ETELatencyCorrelationProperty> eteLatencyCorrelationPropertyProvider)
		{
			this.configChannelProvider = configChannelProvider;
			this.eteLatencyCorrelationPropertyProvider = eteLatencyCorrelationPropertyProvider;
		}

		/// <summary>
		/// Each call resolves the two providers in argument order and returns a new delegator. When
		/// the property provider is ETELatencyCorrelationProperty_Factory, it also builds a fresh
		/// property object on every call.
		/// </summary>
		public ETELatencyCorrelationDelegator Get()
		{
			return new ETELatencyCorrelationDelegator(configChannelProvider.Get(), eteLatencyCorrelationPropertyProvider.Get());
		}

		public static Factory<ETELatencyCorrelationDelegator> create(IServiceProvider<IConfigurationChannel> configChannelProvider, IServiceProvider<ETELatencyCorrelationProperty> eteLatencyCorrelationPropertyProvider)
		{
			return new ETELatencyCorrelationDelegator_Factory(configChannelProvider, eteLatencyCorrelationPropertyProvider);
		}
	}
}
