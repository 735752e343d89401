using System;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public sealed class TxCorrelator_Factory : dagger.@internal.Factory<TxCorrelator>, AlviRel.Common.IServiceProvider<TxCorrelator>
	{
		private readonly AlviRel.Common.IServiceProvider<IConfigurationChannel> configurationChannelProvider;
		private readonly AlviRel.Common.IServiceProvider<DisablingHeaderGenerator> disablingHeaderGeneratorProvider;

		public TxCorrelator_Factory(AlviRel.Common.IServiceProvider<IConfigurationChannel> configurationChannelProvider, AlviRel.Common.IServiceProvider<DisablingHeaderGenerator> disablingHeaderGeneratorProvider)
		{
			this.configurationChannelProvider = configurationChannelProvider;
			this.disablingHeaderGeneratorProvider = disablingHeaderGeneratorProvider;
		}

		public TxCorrelator Get()
		{
		  // Order must match TxCorrelator's constructor: configuration channel, then header
		  // generator.
		  return new TxCorrelator(configurationChannelProvider.Get(), disablingHeaderGeneratorProvider.Get());
		}

		public static dagger.@internal.Factory<TxCorrelator> create(AlviRel.Common.IServiceProvider<IConfigurationChannel> configurationChannelProvider, AlviRel.Common.IServiceProvider<DisablingHeaderGenerator> disablingHeaderGeneratorProvider)
		{
		  return new TxCorrelator_Factory(configurationChannelProvider, disablingHeaderGeneratorProvider);
		}
	}
}
