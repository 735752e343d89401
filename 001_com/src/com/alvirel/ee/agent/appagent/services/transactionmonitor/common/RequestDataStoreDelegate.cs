/*
 * Wraps a request data store behind IRequestDataStore, so callers get one object whether or not
 * the thread has a current request context. The constructor picks the backing store once. If a
 * current request context is found, it uses that context's store; otherwise it uses a new
 * RequestDataStore bound to the target thread. Nearly every member then forwards to that store
 * unchanged, so exit calls, queries, counters, gatherers and metadata live there and are seen by
 * anything else holding it. The custom activity hand-off warn flag is the one value that is not
 * forwarded and not kept.
 */
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.thread;
using System.Collections.Generic;
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// Owner thread and thread switch counter, inherited from ARequestThread, are overridden to
    /// forward as well, so the thread seen through this wrapper is always the backing store's and
    /// none is stored here.
    /// </summary>
    public class RequestDataStoreDelegate : ARequestThread, IRequestDataStore
    {

        /// <summary>
        /// Assigned once in the constructor and never replaced. In the context case it is the
        /// object returned by the context's getRequestDataStore, so this wrapper holds no request
        /// data of its own.
        /// </summary>
        internal protected readonly IRequestDataStore requestDataStoreDelegate;

        /// <summary>
        /// Binds to the thread that runs this constructor and to the transaction monitor's thread
        /// local manager.
        /// </summary>
        public RequestDataStoreDelegate() : this(com.alvirel.ee.agent.util.thread.ThreadUtil.getCurrentThread(), TransactionMonitoringService.getTransactionMonitor().getThreadLocalManager())
        {
        }

        /// <summary>
        /// A null threadLocalManager skips the context lookup and goes straight to a new store for
        /// targetThread. When a context is found, targetThread is not used at all.
        /// </summary>
        public RequestDataStoreDelegate(Thread targetThread, ThreadLocalManager threadLocalManager)
        {
            // crc stays null when there is no thread local manager or when the BT context reports
            // no current request context. Both cases lead to the new-store branch.
            ICurrentRequestContext crc = threadLocalManager == null ? null : threadLocalManager.heavyDutyExtractOrCreateBTContext().getCurrentRequestContext();
            // Each wrapper built over a context calls saveCRCQueries on that context first, so
            // building several wrappers triggers the save several times.
            if (crc != null)
            {
                // Save the CRC queries into the CurrentRequestContext.
                crc.saveCRCQueries();
                // Use the CurrentRequestContext's current request data store
                requestDataStoreDelegate = crc.getRequestDataStore();
            }
            else
            {
                // This store is created here rather than taken from a context, so it is tied to
                // targetThread and not to any request context.
                requestDataStoreDelegate = new RequestDataStore(targetThread);
            }
        }

        public override Thread getOwnerThread()
        {
            return requestDataStoreDelegate.getOwnerThread();
        }

        /// <summary>
        /// Setting the owner here changes it in the backing store, so in the context case the
        /// context's store sees the new owner too.
        /// </summary>
        public override void setOwnerThread(Thread t)
        {
            requestDataStoreDelegate.setOwnerThread(t);
        }
        public override int getThreadSwitchCounter()
        {
            return requestDataStoreDelegate.getThreadSwitchCounter();
        }

        /// <summary>
        /// The exit call members from here to getSavedExitCalls add no checks and no copying, so
        /// nulls and lists reach the backing store exactly as given.
        /// </summary>
        public virtual void setCurrentExitCall(CurrentExitCall currentExitCall)
        {
            requestDataStoreDelegate.setCurrentExitCall(currentExitCall);
        }

        public virtual CurrentExitCall getCurrentExitCall()
        {
            return requestDataStoreDelegate.getCurrentExitCall();
        }

        public virtual void saveCurrentExitCall(IErrorObject errorObject)
        {
            requestDataStoreDelegate.saveCurrentExitCall(errorObject);
        }

        public virtual void saveExitCall(CurrentExitCall exitCall, IErrorObject errorObject)
        {
            requestDataStoreDelegate.saveExitCall(exitCall, errorObject);
        }

        public virtual void removeSavedExitCall(CurrentExitCall exitCall)
        {
            requestDataStoreDelegate.removeSavedExitCall(exitCall);
        }

        /// <summary>
        /// Returns whatever list object the backing store returns, with no copy made here.
        /// </summary>
        public virtual IList<CurrentExitCall> getSavedExitCalls()
        {
            return requestDataStoreDelegate.getSavedExitCalls();
        }

        public virtual void addQuery(SnapshotExitCall snapshotExitCall)
        {
            requestDataStoreDelegate.addQuery(snapshotExitCall);
        }

        public virtual IList<SnapshotExitCall> getQueries()
        {
            return requestDataStoreDelegate.getQueries();
        }
        /// <summary>
        /// The array of ADMap maps comes straight from the backing store.
        /// </summary>
        public virtual ADMap<string, ADMap<string, SnapshotExitCall>>[] getQueryMaps()
        {
            return requestDataStoreDelegate.getQueryMaps();
        }

        /// <summary>
        /// Acts on the backing store, whereas the constructor calls saveCRCQueries on the context
        /// itself.
        /// </summary>
        public virtual void saveCRCQueries()
        {
            requestDataStoreDelegate.saveCRCQueries();
        }

        public virtual IList<SnapshotExitCall> getCRCQueries()
        {
            return requestDataStoreDelegate.getCRCQueries();
        }

        public virtual int getCorrelatedExitCallCounter()
        {
            return requestDataStoreDelegate.getCorrelatedExitCallCounter();
        }

        /// <summary>
        /// Counting happens in the backing store, so wrappers over one context's store share a
        /// single count.
        /// </summary>
        public virtual int incrementAndGetExitCallCounter()
        {
            return requestDataStoreDelegate.incrementAndGetExitCallCounter();
        }
        /// <summary>
        /// The limit and its bookkeeping belong to the backing store; this wrapper only relays the
        /// answer.
        /// </summary>
        public virtual bool isExitCallLimitReached()
        {
            return requestDataStoreDelegate.isExitCallLimitReached();
        }


        public virtual int incrementGlobalExitCallCounter()
        {
            return requestDataStoreDelegate.incrementGlobalExitCallCounter();
        }
        public virtual int getGlobalExitCallCounter()
        {
            return requestDataStoreDelegate.getGlobalExitCallCounter();
        }

        public virtual ADMap<string, string> getUserData()
        {
            return requestDataStoreDelegate.getUserData();
        }

        public virtual string getCorrelatedSequenceString()
        {
            return requestDataStoreDelegate.getCorrelatedSequenceString();
        }
        public virtual void setCorrelatedSequenceString(string sequenceString)
        {
            requestDataStoreDelegate.setCorrelatedSequenceString(sequenceString);
        }

        /// <summary>
        /// The reset flag is passed through; any reset happens inside the backing store.
        /// </summary>
        public virtual SnapshotExitCall getSnapshotExitCall(bool reset)
        {
            return requestDataStoreDelegate.getSnapshotExitCall(reset);
        }

        /// <summary>
        /// All seven arguments, including a null thrownException or returnValue, are handed on
        /// untouched, and the store's boolean result is returned as is.
        /// </summary>
        public virtual bool addDataForMethod(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, int transformationID)
        {
            return requestDataStoreDelegate.addDataForMethod(invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationID);
        }

        public virtual void addInfoPointData(string informationPointID, int timeTaken)
        {
            requestDataStoreDelegate.addInfoPointData(informationPointID, timeTaken);
        }

        /// <summary>
        /// Replaces the saved exit call list in the backing store with the caller's list object.
        /// </summary>
        public virtual void setSavedExitCalls(IList<CurrentExitCall> list)
        {
            requestDataStoreDelegate.setSavedExitCalls(list);
        }

        public virtual IErrorObject addErrorLogMessage(IErrorObject error)
        {
            return requestDataStoreDelegate.addErrorLogMessage(error);
        }

        public virtual int getNextErrorLogMessageCounter()
        {
            return requestDataStoreDelegate.getNextErrorLogMessageCounter();
        }

        public virtual bool isSQLCaptureLimitReached()
        {
            return requestDataStoreDelegate.isSQLCaptureLimitReached();
        }
        /// <summary>
        /// The object array is returned as the backing store builds it.
        /// </summary>
        public virtual object[] getExitCallsForBackendMonitoring()
        {
            return requestDataStoreDelegate.getExitCallsForBackendMonitoring();
        }
        public virtual void recycleSqlQueryMaps()
        {
            requestDataStoreDelegate.recycleSqlQueryMaps();
        }

        public virtual void retainExitCallSummaryIfNotSaved(bool thrownException, ICurrentTransactionContext context)
        {
            requestDataStoreDelegate.retainExitCallSummaryIfNotSaved(thrownException, context);
        }

        public virtual ADMap<string, int[][]> getUnSavedExitCalls()
        {
            return requestDataStoreDelegate.getUnSavedExitCalls();
        }

        public virtual ADMap<string, ADMap<string, ExitCallStats>> getUnSavedGenericExitCalls()
        {
            return requestDataStoreDelegate.getUnSavedGenericExitCalls();
        }

        public virtual bool incrementDeferredExitCallCounterIfPossible()
        {
            return requestDataStoreDelegate.incrementDeferredExitCallCounterIfPossible();
        }

        /// <summary>
        /// The hand-off count lives in the backing store, so increments and decrements made through
        /// different wrappers over the same store all affect one value.
        /// </summary>
        public virtual int getNumOfCustomActivityHandOffs()
        {
            return requestDataStoreDelegate.getNumOfCustomActivityHandOffs();
        }

        public virtual void incrementNumOfCustomActivityHandOffs()
        {
            requestDataStoreDelegate.incrementNumOfCustomActivityHandOffs();
        }

        public virtual void decrementNumOfCustomActivityHandOffs()
        {
            requestDataStoreDelegate.decrementNumOfCustomActivityHandOffs();
        }

        public virtual void addCustomActivityHandOff(SnapshotExitCall customActivity)
        {
            requestDataStoreDelegate.addCustomActivityHandOff(customActivity);
        }

        /// <summary>
        /// Always false, whatever was passed earlier to setCustomActivityHandOffWarnAlreadyLogged,
        /// since the flag is neither stored here nor forwarded.
        /// </summary>
        public virtual bool isCustomActivityHandOffWarnAlreadyLogged()
        {
            //not needed in agent. 
            return false;
        }

        /// <summary>
        /// The value is discarded; unlike the rest of the class, nothing reaches the backing store.
        /// </summary>
        public virtual void setCustomActivityHandOffWarnAlreadyLogged(bool value)
        {
            //not needed in agent. 
        }

        public virtual void incrementNestedAsyncCallsInsideCustomExits()
        {
            requestDataStoreDelegate.incrementNestedAsyncCallsInsideCustomExits();
        }

        public virtual int getNumOfNestedAsyncCallsInsideCustomExits()
        {
            return requestDataStoreDelegate.getNumOfNestedAsyncCallsInsideCustomExits();
        }

        public virtual bool isPojoDataGathererLimitReached()
        {
            return requestDataStoreDelegate.isPojoDataGathererLimitReached();
        }

        /// <summary>
        /// The caller's list is handed to the backing store as is, so later changes the caller
        /// makes to that list are visible there.
        /// </summary>
        public virtual void setDataGatherers(IList<IRequestDataGatherer> dataGatherers)
        {
            requestDataStoreDelegate.setDataGatherers(dataGatherers);
        }

        public virtual IList<IRequestDataGatherer> getDataGatherers()
        {
            return requestDataStoreDelegate.getDataGatherers();
        }

        public virtual void addCustomDataGatherer(IRequestDataGatherer customDataGatherer)
        {
            requestDataStoreDelegate.addCustomDataGatherer(customDataGatherer);
        }

        public virtual IList<IRequestDataGatherer> getCustomDataGatherers()
        {
            return requestDataStoreDelegate.getCustomDataGatherers();
        }

        /// <summary>
        /// The nullable key is passed through unchanged; how a null key behaves is up to the
        /// backing store.
        /// </summary>
        public virtual ITranslationPlaceHolder getRequestDataStoreMetadata(RequestDataStoreMetadataType? rdsKey)
        {
            return requestDataStoreDelegate.getRequestDataStoreMetadata(rdsKey);
        }

        public virtual void setRequestDataStoreMetadata(RequestDataStoreMetadataType? rdsKey, ITranslationPlaceHolder metadata)
        {
            requestDataStoreDelegate.setRequestDataStoreMetadata(rdsKey, metadata);
        }

        public virtual bool containsRequestDataStoreMetadataKey(RequestDataStoreMetadataType? rdsKey)
        {
            return requestDataStoreDelegate.containsRequestDataStoreMetadataKey(rdsKey);
        }

        public virtual ITranslationPlaceHolder removeRequestDataStoreMetadataKey(RequestDataStoreMetadataType? rdsKey)
        {
            return requestDataStoreDelegate.removeRequestDataStoreMetadataKey(rdsKey);
        }

        /// <summary>
        /// Custom snapshot and analytics data go to the backing store with the same scope set
        /// object the caller supplied.
        /// </summary>
        public virtual bool addCustomSnapshotData(string key, object value, ADHashSet<DataScope> dataScopes)
        {
            return requestDataStoreDelegate.addCustomSnapshotData(key, value, dataScopes);
        }

        public virtual bool addCustomAnalyticsData(string key, object value, ADHashSet<DataScope> dataScopes)
        {
            return requestDataStoreDelegate.addCustomAnalyticsData(key, value, dataScopes);
        }

        /// <summary>
        /// The transform-and-add step and its error check object are both handled by the backing
        /// store; this wrapper returns its result.
        /// </summary>
        public virtual bool invokeTransformObjectAndAddData(object data, MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result)
        {
            return requestDataStoreDelegate.invokeTransformObjectAndAddData(data, invocationTransformerConfig, result);
        }
    }
}
