/*
 * Builds ADDRegistrationChannel instances for the injection container from a supplied
 * configuration-channel provider.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using IBTRegistrationRequest = com.alvirel.ee.rest.controller.request.spi.IBTRegistrationRequest;

	using AgentRestRequestFactory = com.alvirel.ee.agent.appagent.kernel.AgentRestRequestFactory;
	using ChattyLogger = com.alvirel.ee.agent.util.log4j.ChattyLogger;

	using ADDRegistrationResponse = com.alvirel.ee.util.collections.ADDRegistrationResponse;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;


	public sealed class ADDRegistrationChannel_Factory : Factory<ADDRegistrationChannel>, IServiceProvider<ADDRegistrationChannel>
	{
	  /// <summary>
	  /// Held rather than resolved at construction, so the configuration channel is fetched only
	  /// when a registration channel is built.
	  /// </summary>
	  private readonly IServiceProvider<IConfigurationChannel> configChannelProvider;

	  public ADDRegistrationChannel_Factory(IServiceProvider<IConfigurationChannel> configChannelProvider)
	  {
		this.configChannelProvider = configChannelProvider;
	  }

	  /// <summary>
	  /// Each call asks the provider for a configuration channel and returns a new channel, so
	  /// every instance starts with its own empty blacklist; only the static limit is shared
	  /// between them.
	  /// </summary>
	  public ADDRegistrationChannel Get()
	  {
		return new ADDRegistrationChannel(configChannelProvider.Get());
	  }

	  /// <summary>
	  /// Static entry point that only wraps the provider; nothing is resolved until Get is called.
	  /// </summary>
	  public static Factory<ADDRegistrationChannel> create(IServiceProvider<IConfigurationChannel> configChannelProvider)
	  {
		return new ADDRegistrationChannel_Factory(configChannelProvider);
	  }
	}

}
