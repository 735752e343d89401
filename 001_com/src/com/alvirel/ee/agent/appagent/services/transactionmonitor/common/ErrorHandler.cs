/*
 * Collects the errors seen during one business transaction and answers whether that transaction is
 * in error. Errors come in by two paths: reportError(IErrorObject) keeps them as keys of a bounded
 * concurrent map, and reportThreadError keeps them in a bounded synchronized set, wrapping
 * anything that is not already a StringError. Both collections are created on first use and
 * dropped by reset, which also clears the forced-error flag. reportErrors is separate and only
 * adds one to the transaction's errors-per-minute aggregator. hasError, getErrors and
 * getErrorDescription read the two collections.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using AlviRel.Log;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ErrorHandler
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.ErrorHandler");

        private readonly AgentBusinessTransaction transaction;

        private readonly ITransactionMonitor txMonitor;

        /// <summary>
        /// Only the keys carry meaning; every stored value is an ADBoolean of true.
        /// </summary>
        private ADConcurrentHashMap<IErrorObject, ADBoolean> errorObjects;

        private ICollection<StringError> threadErrorObjects;

        private bool forceBTError;

        public ErrorHandler(AgentBusinessTransaction transaction, ITransactionMonitor txMonitor)
        {
            this.transaction = transaction;
            forceBTError = false;
            this.txMonitor = txMonitor;
        }

        public virtual void reportErrors()
        {
            if (transaction != null)
            {
                reportError();
            }
        }

        /// <summary>
        /// A null error is ignored but still returns true.
        /// </summary>
        public virtual bool reportError(IErrorObject errorObject)
        {
            if (errorObject == null)
            {
                return true;
            }

            if (errorObjects == null)
            {
                // Created on the first reported error rather than in the constructor; its
                // arguments include a 2000 limit and a silent-fail bound policy.
                errorObjects = new BoundedConcurrentHashMap<IErrorObject, ADBoolean>(4, 2000, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, "TransactionMonitoringService", "Tx-ErrorHandler-errorObjects-limit");
            }

            // The downstream error is passed on for every non-null error reported here, including
            // one already stored.
            CrossAppMetricReporter crossAppMetricReporter = txMonitor.getCrossAppMetricReporter();
            if (crossAppMetricReporter != null)
            {
                crossAppMetricReporter.reportDownstreamCallError();
            }
            // Returns false when the error was already present, because put gave back a previous
            // value; otherwise it returns true only if the entry can be read back, so an insertion
            // the bounded map did not keep also yields false.
            return (errorObjects.put(errorObject, new ADBoolean(true)) != null) ? false : (errorObjects.get(errorObject) != null);
        }

        private void reportError()
        {
            transaction.getPerformanceDataHolder().getErrorsPerMinAggregator().report(1L);
        }

        /// <summary>
        /// Joins the event summaries of the map keys and then the thread errors, with no separator;
        /// returns null when neither collection exists or when building the text throws.
        /// </summary>
        public virtual String getErrorDescription()
        {
            try
            {
                StringBuilder stringBuilder = null;
                if (errorObjects != null)
                {
                    stringBuilder = new StringBuilder();
                    foreach (IErrorObject key in errorObjects.Keys)
                    {
                        stringBuilder.Append(key.getEventSummary());
                    }
                }

                if (threadErrorObjects != null)
                {
                    if (stringBuilder == null)
                    {
                        stringBuilder = new StringBuilder();
                    }
                    foreach (IErrorObject threadErrorObject in threadErrorObjects)
                    {
                        stringBuilder.Append(threadErrorObject.getEventSummary());
                    }

                    return stringBuilder.ToString();
                }

                if (stringBuilder != null)
                {
                    return stringBuilder.ToString();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error in capturing error object detail");
            }
            return null;
        }

        /// <summary>
        /// The forced flag wins. Once the map exists, the answer comes from its keys alone and the
        /// thread collection is not consulted. A thread error counts only when its id is above
        /// zero.
        /// </summary>
        public virtual bool hasError()
        {
            if (forceBTError)
            {
                return true;
            }

            if (errorObjects != null)
            {
                foreach (IErrorObject key in errorObjects.Keys)
                {
                    if (key.isTransactionError())
                    {
                        return true;
                    }
                }
                return false;
            }

            if (threadErrorObjects != null)
            {
                foreach (IErrorObject threadErrorObject in threadErrorObjects)
                {
                    if (threadErrorObject.getId() > 0 && threadErrorObject.isTransactionError())
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Without thread errors the map's Keys are returned as they are; otherwise a new list is
        /// sized to the combined count and holds the map keys first, then the thread errors.
        /// </summary>
        public virtual ICollection<IErrorObject> getErrors()
        {
            if (threadErrorObjects == null)
            {
                return errorObjects.Keys;
            }

            List<IErrorObject> list = new List<IErrorObject>(((errorObjects != null) ? errorObjects.Count : 0) + threadErrorObjects.Count);
            if (errorObjects != null)
            {
                CollectionHelper.addAll(list, errorObjects.Keys);
            }

            CollectionHelper.addAll(list, threadErrorObjects);
            return list;
        }

        public virtual void reportThreadError(IErrorObject errorObject, String msgPrefix)
        {
            if (errorObject == null)
            {
                return;
            }

            if (threadErrorObjects == null)
            {
                // The second null check inside the lock makes sure that concurrent first reports
                // create only one set.
                lock (this)
                {
                    if (threadErrorObjects == null)
                    {
                        threadErrorObjects = CollectionHelper.createSynchronizedHashSet(new BoundedHashSet<StringError>(2000, "TransactionMonitoringService", "Tx-ErrorHandler-threadErrorObjects-limit"));
                    }
                }
            }

            if (errorObject is StringError)
            {
                CollectionHelper.addToCollection(threadErrorObjects, (StringError)errorObject);
            }
            else
            {
                // Non-StringError objects are wrapped together with msgPrefix so that they fit the
                // StringError collection.
                CollectionHelper.addToCollection(threadErrorObjects, new StringErrorWrapper(errorObject, msgPrefix));
            }
        }

        /// <summary>
        /// Sets the forced-error flag; from then on hasError returns true until reset.
        /// </summary>
        public virtual void isForceBTError()
        {
            forceBTError = true;
        }

        /// <summary>
        /// Drops both collections rather than clearing them; the next report creates fresh ones.
        /// </summary>
        public virtual void reset()
        {
            errorObjects = null;
            threadErrorObjects = null;
            forceBTError = false;
        }
    }
}
