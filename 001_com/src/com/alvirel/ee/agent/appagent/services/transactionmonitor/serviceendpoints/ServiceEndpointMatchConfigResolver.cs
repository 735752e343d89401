/*
 * Resolves a service endpoint from the match configs in a service endpoint configuration. It walks
 * them in list order, and for the first enabled config whose naming scheme yields a non-empty
 * name, it builds a ServiceEndpoint with that name. The endpoint's type is parsed from that
 * config's entry-point type string. It returns null when no config produces a name.
 */
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    public class ServiceEndpointMatchConfigResolver : IServiceEndpointResolver
    {
        private static readonly AlviRel.Log.ILogger logger = new LazyLogger("com.alvirel.ServiceEndpointMatchConfigResolver");
        /// <summary>
        /// NAME_LIMIT is the length above which a discovered name is shortened before use.
        /// </summary>
        public const int NAME_LIMIT = 100;

        public virtual ServiceEndpoint resolveServiceEndpoint(ServiceEndPointConfiguration sepConfiguration, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload matchPointPayload, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointRuleMatcher ruleMatcher, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate entryPointDelegate, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionAcceptor transactionAcceptor, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor, int transformationId)
        {
            IList<ServiceEndpointMatchConfig> serviceEndpointMatchConfigs = sepConfiguration.getServiceEndpointMatchConfigs();
            foreach (ServiceEndpointMatchConfig serviceEndpointMatchConfig in serviceEndpointMatchConfigs)
            {
                // The auto-discovery check is repeated for each config. If the entry point does
                // not allow auto discovery, no config can match and the result is null.
                if (serviceEndpointMatchConfig.isEnabled() && entryPointDelegate.isServiceEndpointAutoDiscoveryApplicable())
                {
                    // The name comes from the transaction acceptor applying this config's
                    // discovery naming scheme to the payload.
                    string name = transactionAcceptor.getNameFromConfiguredNamingScheme(matchPointPayload, serviceEndpointMatchConfig.getDiscoveryConfig(), entryPointDelegate, false);
                    logger.Debug($"Adding SEP discovered name - {name}");
                    // A config that yields an empty or null name is passed over, and the loop
                    // tries the next one.
                    if (StringOperations.isNotEmpty(name))
                    {
                        if (name.Length > NAME_LIMIT)
                        {
                            name = name.Substring(0, NAME_LIMIT - 1);
                        }
                        string entryPointTypeString = serviceEndpointMatchConfig.getEntryPointTypeString();
                        // The type is a nullable enum, and whatever getEnum returns for the
                        // config's type string is passed straight to the endpoint.
                        ServiceEndpointType? serviceEndpointType = EnumHelper.getEnum<ServiceEndpointType>(typeof(ServiceEndpointType), entryPointTypeString);
                        return new ServiceEndpoint(name, serviceEndpointType);
                    }
                }
            }
            return null;
        }
    }
}
