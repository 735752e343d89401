/*
 * Declares how service endpoints are found on a transaction path, registered directly, ended and
 * limited. The entry, async and register calls all return ServiceEndPointADD, so callers can treat
 * the three results alike. endServiceEndpoint takes only an error flag and no endpoint, so an
 * implementation has to keep track itself of which endpoint it is ending. The three bool queries
 * let callers check enablement and limits, per thread or per endpoint, before identifying or
 * registering one.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using System;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    public interface IServiceEndpointDetector
    {
        ServiceEndPointADD identifyEntryServiceEndPoint(IBTContext btContext, ICurrentTransactionContext transactionContext, System.Object invokedObject, string className, string methodName, System.Object[] paramValues, int transformationId, ITransactionMonitor transactionMonitor, IEntryPointDelegate entryPointDelegate, ITransactionAcceptor transactionAcceptor, IMatchPointRuleMatcher matchPointRuleMatcher, IMatchPointPayload matchPointPayload);

        /// <summary>
        /// Unlike the entry variant, this one takes a TransactionIdentificationContext and an
        /// ITransactionDelegate instead of the BT and current-transaction contexts.
        /// </summary>
        ServiceEndPointADD identifyAsyncServiceEndpoint(System.Object invokedObject, string className, string methodName, System.Object[] paramValues, int transformationId, TransactionIdentificationContext transactionIdentificationContext, ITransactionDelegate txDelegate, ITransactionMonitor txMonitor);

        ServiceEndPointADD register(IBTContext btContext, ICurrentTransactionContext transactionContext, ITransactionMonitor transactionMonitor, ServiceEndpoint serviceEndpoint);
        void endServiceEndpoint(bool errorOccurred);
        void hotDisable();
        bool isAsyncServiceEndpointEnabled();
        bool isMaxServiceEndpointPerThreadReached(IBTContext btContext);
        bool isServiceEndpointPerTypeLimitReached(ServiceEndpoint sep);
    }
}
