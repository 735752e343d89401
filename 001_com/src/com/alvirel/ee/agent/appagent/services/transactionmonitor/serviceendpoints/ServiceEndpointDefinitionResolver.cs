/*
 * Walks the configured custom match-point definitions in the order the configuration returns them.
 * It stops at the first enabled one whose rule the matcher accepts and turns that definition's
 * name and entry-point type string into a ServiceEndpoint.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    /// <summary>
    /// Names the endpoint after the first enabled service endpoint definition, highest priority
    /// first, whose rule matches the payload; null when none does.
    /// </summary>
    public class ServiceEndpointDefinitionResolver : IServiceEndpointResolver
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.ServiceEndpointDefinitionResolver");

        public virtual ServiceEndpoint resolveServiceEndpoint(ServiceEndPointConfiguration sepConfiguration, IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, IEntryPointDelegate entryPointDelegate, ITransactionAcceptor transactionAcceptor, ITransactionMonitor transactionMonitor, int transformationId)
        {
            foreach (CustomMatchPointDefinition definition in sepConfiguration.getCustomMatchPointDefinitions())
            {
                // isEnabled is tested first, so disabled definitions never reach the matcher. The
                // last matcher argument is false here, while ServiceEndpointExcludeRuleResolver
                // passes true. TransactionMatchTypeHelper.matchRule turns the matcher's result
                // into a yes or no.
                if (definition.isEnabled() && TransactionMatchTypeHelper.matchRule(ruleMatcher.matchPayLoad(matchPointPayload, definition.getMatchPointRule(), definition.getName(), false)))
                {
                    logger.Debug($"Service endpoint definition matched: {definition.getName()}");
                    // The type is nullable, and the endpoint is built with whatever getEnum
                    // returns for the definition's type string.
                    ServiceEndpointType? serviceEndpointType = EnumHelper.getEnum<ServiceEndpointType>(typeof(ServiceEndpointType), definition.getEntryPointTypeString());
                    return new ServiceEndpoint(definition.getName(), serviceEndpointType);
                }
            }
            return null;
        }
    }
}
