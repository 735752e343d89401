/*
 * Declares what an entry-point handler exposes to the transaction monitor, and extends
 * IConfigHolder and ITransientBTSessionListener. Its methods fall into setup (init, configure,
 * start), later updates (reconfigure and the reconfigure service-endpoint methods), shutdown
 * (stop) and queries such as isStarted and getTransactionAcceptor. The interface itself enforces
 * no call order.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IEntryPointDelegate : IConfigHolder, ITransientBTSessionListener
	{
		/// <summary>
		/// Takes the service config and config manager; start receives its DynamicRulesManager,
		/// IBCIEngineService and snapshot service separately.
		/// </summary>
		void init(IServiceConfig serviceConfig, IConfigManager configManager);
		ITransactionAcceptor getTransactionAcceptor();
		void configure(IEntryPointConfiguration configuration);
		void reconfigure(IEntryPointConfiguration configuration);
		bool isTransactionDetectionDisabled();
		bool disableEntryType();
		void start(DynamicRulesManager dynamicRulesManager, IBCIEngineService bciEngine, ITransactionSnapshotServiceBase snapshotService);
		void stop();

		/// <summary>
		/// Service endpoint setup comes in configure/reconfigure pairs, one pair each for
		/// definitions, match configs and exclusions.
		/// </summary>
		bool isServiceEndpointAutoDiscoveryApplicable();
		void configureServiceEndPoints(IList<ServiceEndpointDefinition> serviceEndpointDefinition);
		void reconfigureServiceEndPoints(IList<ServiceEndpointDefinition> serviceEndpointDefinition);
		void configureServiceEndpointMatchConfig(IList<ServiceEndpointMatchConfig> serviceEndpointMatchConfigs);
		void reconfigureServiceEndpointMatchConfig(IList<ServiceEndpointMatchConfig> serviceEndpointMatchConfigs);
		void configureExcludedServiceEndpoints(IList<ServiceEndpointDefinition> serviceEndpointDefinition);
		void reconfigureExcludedServiceEndPoints(IList<ServiceEndpointDefinition> serviceEndpointDefinition);
		bool isStarted();
		INamingSchemeParser getNamingSchemeParser();
	}
}
