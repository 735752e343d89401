/*
 * Accepts web-service entry points as business transactions. It reports the WEB_SERVICE
 * transaction and entry-point types, supplies a WebServiceMatcher for match rules and chooses
 * transaction names. Naming goes through the URL scheme when a naming configuration exists and
 * currently holds properties. Otherwise it goes through the base acceptor's configured naming
 * scheme.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;

using com.alvirel.ee.agent.configuration.spi;

using com.alvirel.ee.controller.api.dto.transactionmonitor;


using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming;
using com.alvirel.ee.util.csspecific.collections;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
    public class WebServiceTransactionAcceptor : ATransactionAcceptor
    {
        private readonly ServiceUrlNamingScheme urlNamingScheme = new ServiceUrlNamingScheme();
        private readonly WebServiceNamingConfiguration namingConfig;


        /// <summary>
        /// Passes a null naming configuration, so acceptors built this way always use the base
        /// naming scheme.
        /// </summary>
        public WebServiceTransactionAcceptor(ITransactionMonitor txMonitor) : this(txMonitor, null)
        {}

        /// <summary>
        /// Field initializers run before any constructor body, so every constructor gets this
        /// matcher.
        /// </summary>
        private IMatchPointRuleMatcher webServiceMatcher = new WebServiceMatcher();

        public WebServiceTransactionAcceptor(ITransactionMonitor txMonitor, WebServiceNamingConfiguration namingConfig) : base(txMonitor)
        {
            this.namingConfig = namingConfig;
        }

        public WebServiceTransactionAcceptor(ITransactionMonitor txMonitor, WebServiceNamingConfiguration namingConfig, AgentProperties agentProperties, IServiceEndpointDetector sepDelegate, IAgentSchedulerManager agentSchedulerManager) : base(txMonitor, agentProperties, sepDelegate, agentSchedulerManager)
        {
            this.namingConfig = namingConfig;
        }

        protected internal override BusinessTransactionType? getBusinessTransactionType()
        {
            return BusinessTransactionType.WEB_SERVICE;
        }

        protected internal override String getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.WEB_SERVICE;
        }

        protected internal override IMatchPointRuleMatcher getEntryPointRuleMatcher()
        {
            return webServiceMatcher;
        }

        /// <summary>
        /// When the configuration holds properties, the URL scheme names the payload from its
        /// transport URL, and a null from that scheme is returned as is with no fallback to the
        /// base. An absent configuration, a null map or an empty map falls through to the base
        /// method.
        /// </summary>
        protected internal override String getNameFromConfiguredNamingScheme(IMatchPointPayload matchPointPayload, IConfigHolder configHolder)
        {
            if (namingConfig != null)
            {
                ADMap<String, String> namingProperties = namingConfig.getProperties();
                if (namingProperties != null && namingProperties.Count > 0)
                {
                    return urlNamingScheme.getName(matchPointPayload, namingProperties);
                }
            }
            return base.getNameFromConfiguredNamingScheme(matchPointPayload, configHolder);
        }
    }
}
