/*
 * Declares an applier of entry-point rules. init receives the service config and config manager;
 * start receives the dynamic rules manager, BCI engine, snapshot service and the match-point and
 * service end-point configurations; applyRules takes no arguments.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface IEntryPointRuleApplier {
		void init(IServiceConfig serviceConfig, IConfigManager configManager);

		void start(DynamicRulesManager dynamicRulesManager,
				IBCIEngineService bciEngine,
				ITransactionSnapshotServiceBase snapshotService,
				TransactionMatchPointConfig matchPointConfig,
				ServiceEndPointConfiguration serviceEndPointConfig);

		void applyRules();

		/// <summary>
		/// Takes a match-point config separately from the one passed to start, under the transient
		/// name.
		/// </summary>
		void setTransientBTMatchPointConfig(TransactionMatchPointConfig config);
	}
}
