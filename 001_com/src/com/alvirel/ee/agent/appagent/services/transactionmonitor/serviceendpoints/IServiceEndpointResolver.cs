/*
 * Turns a ServiceEndPointConfiguration, together with match-point payload, rule matcher and
 * transaction collaborators, into a ServiceEndpoint. That is the type the detector's register and
 * isServiceEndpointPerTypeLimitReached take.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    public interface IServiceEndpointResolver
    {
        ServiceEndpoint resolveServiceEndpoint(ServiceEndPointConfiguration sepConfiguration, IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, IEntryPointDelegate entryPointDelegate, ITransactionAcceptor transactionAcceptor, ITransactionMonitor transactionMonitor, int transformationId);
    }
}
