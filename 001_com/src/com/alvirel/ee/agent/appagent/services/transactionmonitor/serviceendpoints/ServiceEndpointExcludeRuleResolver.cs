/*
 * Checks the configured exclude definitions in order and returns at the first enabled one whose
 * rule matches, so later exclude definitions are not consulted once one fires. The endpoint it
 * builds carries that definition's name and type but is flagged as excluded.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    /// <summary>
    /// Gives an excluded endpoint when an enabled exclude definition matches the payload, so the
    /// detector registers nothing for it.
    /// </summary>
    public class ServiceEndpointExcludeRuleResolver : IServiceEndpointResolver
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.ServiceEndpointExcludeRuleResolver");

        public virtual ServiceEndpoint resolveServiceEndpoint(ServiceEndPointConfiguration sepConfiguration, IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, IEntryPointDelegate entryPointDelegate, ITransactionAcceptor transactionAcceptor, ITransactionMonitor transactionMonitor, int transformationId)
        {
            foreach (CustomMatchPointDefinition excludeDefinition in sepConfiguration.getServiceEndpointExcludedDefinitions())
            {
                // The same test as ServiceEndpointDefinitionResolver, except that the last matcher
                // argument is true here and false there.
                if (excludeDefinition.isEnabled() && TransactionMatchTypeHelper.matchRule(ruleMatcher.matchPayLoad(matchPointPayload, excludeDefinition.getMatchPointRule(), excludeDefinition.getName(), true)))
                {
                    logger.Debug($"Service endpoint excluded by {excludeDefinition.getName()}");
                    ServiceEndpointType? serviceEndpointType = EnumHelper.getEnum<ServiceEndpointType>(typeof(ServiceEndpointType), excludeDefinition.getEntryPointTypeString());
                    // The third argument, true, is what sets this endpoint apart from one built
                    // from a normal definition.
                    return new ServiceEndpoint(excludeDefinition.getName(), serviceEndpointType, true);
                }
            }
            // Null means no exclude rule matched, not that the endpoint is excluded.
            return null;
        }
    }
}
