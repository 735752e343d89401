/*
 * Adapts the shared .NET entry-point delegate to POCO entry points. It supplies the POCO tag name,
 * match-rule and naming-scheme parsers, and the transaction acceptor, and forwards configuration
 * into a POCORuleApplier. The applier is started once in _start, then receives match-point config
 * from configure and endpoint config from reconfigureServiceEndPoints, and it reapplies rules on
 * each of these once the delegate is started. Rule application from _start and configure is gated
 * on the agent push-config flag.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco.transaction;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.poco;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco
{
    public class POCOEntryPointDelegate : ADotNetEntryPointDelegate
    {
        /// <summary>
        /// Created in the constructor and shared by every lifecycle method, so it carries the
        /// latest match-point and endpoint configuration from one call to the next.
        /// </summary>
        protected POCORuleApplier pocoRuleApplier;

        /// <summary>
        /// One instance is kept and returned by every getNamingSchemeParser call, whereas
        /// getMatchRuleParser builds a new parser on each call.
        /// </summary>
        private POCONamingSchemeParser pocoNamingSchemeParser = new POCONamingSchemeParser();

        public POCOEntryPointDelegate()
            : base()
        {
            pocoRuleApplier = new POCORuleApplier();
        }

        protected internal override String getEntryPointTagName()
        {
            return "poco-entry-points";
        }

        protected internal override IMatchPointRuleParser getMatchRuleParser()
        {
            return new POCOMatchRuleParser();
        }

        public override INamingSchemeParser getNamingSchemeParser()
        {
            return this.pocoNamingSchemeParser;
        }

        protected internal override void initTransactionAcceptor()
        {
            this.txAcceptor.set(new POCOTransactionAcceptor(this.transactionMonitor));
            return;
        }

        protected internal override void _start(DynamicRulesManager dynamicRulesManager, IBCIEngineService bciEngine, ITransactionSnapshotServiceBase snapshotService, TransactionMatchPointConfig transactionMatchPointConfig, ServiceEndPointConfiguration serviceEndPointConfiguration)
        {
            // The applier is always started so it holds the engine and configs, but rules are
            // applied here only when push config is on.
            this.pocoRuleApplier.start(dynamicRulesManager, bciEngine, snapshotService, transactionMatchPointConfig, serviceEndPointConfiguration);
            if (this.Enabled())
            {
                this.pocoRuleApplier.applyRules();
            }
            return;
        }

        internal virtual bool Enabled()
        {
            return DotNetAgent.Configuration.AgentPushConfig;
        }

        public override void configure(IEntryPointConfiguration configuration)
        {
            base.configure(configuration);

            // When push config is off, the base class still records the configuration, but the
            // applier keeps its previous match-point config.
            if (!this.Enabled())
            {
                return;
            }
            this.pocoRuleApplier.setTransactionMatchPointConfig(this.getTransactionConfig());
            // Before the delegate is started, only the config is handed over, and _start applies
            // the rules once it runs.
            if (this.isStarted())
            {
                this.pocoRuleApplier.applyRules();
            }
            return;
        }

        public override void reconfigureServiceEndPoints(IList<ServiceEndpointDefinition> serviceEndpointDefinitions)
        {
            base.reconfigureServiceEndPoints(serviceEndpointDefinitions);
            // Unlike configure, this path does not consult Enabled(), so endpoint changes are
            // pushed and applied whenever the delegate is started.
            if (this.isStarted())
            {
                this.pocoRuleApplier.setServiceEndPointConfig(this.getServiceEndPointConfig());
                this.pocoRuleApplier.applyRules();
            }
            return;
        }
    }
}
