/*
 * Transaction monitor delegate built on transaction demarcation and hot enable and disable
 * callbacks. It exposes the transaction ID manager, reacts to service config changes, starts
 * against a BCI engine, and reports the API transaction and thread activity timeouts. Its job
 * methods map a tracked object to a TransactionIdentificationContext: track, track only when
 * absent, check, and remove-and-return. Continuing transactions and extra threads join through the
 * context-taking methods, and ID resets pass both the old and the new ID.
 */
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    public interface ITransactionDelegate : com.alvirel.apm.appagent.api.ITransactionDemarcator, IBTDataLifecycleListener
    {
        ITransactionIdManager getTransactionIdManager();

        void serviceConfigChanged(IServiceConfigData serviceConfigData);

        void start(IBCIEngineService bciEngine);

        void disposeTransaction();

        int getApiTransactionTimeout();

        int getThreadActivityTimeout();

        TransactionIdentificationContext trackJob(object trackedObject, TransactionIdentificationContext transactionIdentificationContext);

        TransactionIdentificationContext trackJobIfAbsent(object trackedObject, TransactionIdentificationContext transactionIdentificationContext);

        bool containsJob(object trackedObject);

        TransactionIdentificationContext removeAndGetTrackedJob(object trackedObject);

        void trackForkedJobInstance(object trackedObject, string transactionIdentifier);

        TransactionIdentificationContext beginContinuingTransactionAndAddCurrentThread(TransactionIdentificationContext transactionIdentificationContext);

        /// <summary>
        /// Returns a bool, whereas beginContinuingTransactionAndAddCurrentThread returns a context.
        /// </summary>
        bool addCurrentThreadToTransaction(TransactionIdentificationContext transactionIdentificationContext, string activityName, ADMap<string, string> props);

        void onResetTransactionId(string oldTransactionId, string newTransactionId);

        void removeFromTransactionWatchList(ICurrentTransactionContext context);
    }
}
