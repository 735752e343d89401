/*
 * Links forked job objects to a TransactionIdentificationContext so the context can be recovered
 * later. Objects implementing IForkedInstanceTemplate carry the context themselves through getTic
 * and setTic. Any other object is a key in a bounded, identity-keyed map. Lookup consumes the
 * entry: it returns the context and clears it. Every tracking, lookup or contains call increments
 * a counter, and getLookups reads the counter and resets it.
 */
using System;
using com.alvirel.ee.agent.appagent.boot.intf;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    using LazyLogger = AlviRel.Log.LazyLogger;

    /// <summary>
    /// Language specific implementation of NewTransactionMonitorHelper.
    /// This implementation is a pass through for the following calls.
    /// </summary>
    public class NewTransactionMonitorHelperLanguageSpecific
    {
        /// <summary>
        /// Holds contexts only for objects that are not IForkedInstanceTemplate; those objects keep
        /// their context on themselves.
        /// </summary>
        internal readonly ConcurrentReferenceHashMap<object, TransactionIdentificationContext> forkedJobInstances;
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.NewTransactionMonitorHelperLanguageSpecific");
        public const string LimitPropertyName = "NewTransactionMonitorHelperLanguageSpecific-forkedJobInstances-limit";
        /// <summary>
        /// Counts calls to the track, lookup and contains methods since the last getLookups.
        /// </summary>
        private readonly IAgentAtomicInteger lookUps = new AgentAtomicIntegerImpl();

        public NewTransactionMonitorHelperLanguageSpecific(ConcurrentReferenceHashMap.StaleEntryListener<TransactionIdentificationContext> staleListener)
        {
            // Identity comparisons mean keys match by reference, not by Equals, so two equal but
            // distinct job objects get separate entries. The 10000 bound uses the warn policy, and
            // the stale listener supplied by the caller receives entries the map reports as stale.
            this.forkedJobInstances = new BoundedConcurrentReferenceHashMapBuilder<object, TransactionIdentificationContext>().withStaleEntryListener(staleListener)
                    .withOptions(EnumSet.of<ConcurrentReferenceHashMap.Option>(ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS)).withUpperLimit(10000)
                    .withPolicy(BoundsPolicy.WARN_IF_BOUND_EXCEEDED).withServiceName("TransactionMonitoringService").withPropertyName(LimitPropertyName).build();
        }

        /// <summary>
        /// Unconditional replace. It returns the previous context, or null if there was none,
        /// whichever store is used.
        /// </summary>
        public virtual TransactionIdentificationContext trackForkedJobInstance(object invokedObject, TransactionIdentificationContext transactionIdentificationContext)
        {
            Log.Trace($"Tracking TransactionIdentificationContext {invokedObject.GetHashCode()}. Stack trace: {Environment.StackTrace}");
            lookUps.incrementAndGet();

            if (invokedObject is IForkedInstanceTemplate)
            {
                var driver = (IForkedInstanceTemplate) invokedObject;
                var toRet = (TransactionIdentificationContext) driver.getTic();
                driver.setTic(transactionIdentificationContext);
                return toRet;
            }

            return forkedJobInstances.put(invokedObject, transactionIdentificationContext);
        }

        /// <summary>
        /// Keeps any existing context. For a template already holding A, passing B returns A and
        /// keeps A. For one holding nothing, B is stored and null is returned. The map path uses
        /// putIfAbsent for the same effect.
        /// </summary>
        public virtual TransactionIdentificationContext trackForkedJobInstanceIfAbsent(object invokedObject, TransactionIdentificationContext transactionIdentificationContext)
        {
            Log.Trace($"Tracking TransactionIdentificationContext {invokedObject.GetHashCode()} if absent. Stack trace: {Environment.StackTrace}");
            lookUps.incrementAndGet();

            if (invokedObject is IForkedInstanceTemplate)
            {
                var driver = (IForkedInstanceTemplate) invokedObject;
                var toRet = (TransactionIdentificationContext) driver.getTic();
                if (toRet == null)
                {
                    driver.setTic(transactionIdentificationContext);
                }

                return toRet;
            }

            return forkedJobInstances.putIfAbsent(invokedObject, transactionIdentificationContext);
        }

        /// <summary>
        /// One-shot read: a found context is removed, so a second lookup of the same object returns
        /// null.
        /// </summary>
        public virtual TransactionIdentificationContext lookupForkedJobInstance(object invokedObject)
        {
            Log.Trace($"Looking up TransactionIdentificationContext {invokedObject.GetHashCode()}. Stack trace: {Environment.StackTrace}");
            lookUps.incrementAndGet();

            TransactionIdentificationContext toRet;
            if (invokedObject is IForkedInstanceTemplate)
            {
                var driver = (IForkedInstanceTemplate) invokedObject;
                toRet = (TransactionIdentificationContext) driver.getTic();
            }
            else
            {
                toRet = forkedJobInstances.get(invokedObject);
            }


            // Clears only on a hit, so a miss leaves both stores untouched.
            if (toRet != null)
            {
                if (invokedObject is IForkedInstanceTemplate)
                {
                    ((IForkedInstanceTemplate) invokedObject).setTic(null);
                }
                else
                {
                    forkedJobInstances.remove(invokedObject);
                }
            }

            return toRet;
        }

        /// <summary>
        /// Checks without consuming, unlike lookupForkedJobInstance, but still counts as a lookup.
        /// </summary>
        public virtual bool containsForkedJobInstance(object trackedObject)
        {
            lookUps.incrementAndGet();

            if (trackedObject is IForkedInstanceTemplate)
            {
                return ((IForkedInstanceTemplate) trackedObject).getTic() != null;
            }

            return forkedJobInstances.containsKey(trackedObject);
        }

        /// <summary>
        /// Get number of lookups. Resets the counter.
        /// </summary>
        public long getLookups()
        {
            // Atomic read-and-reset. For example, after five tracked calls this returns 5, and an
            // immediate second call returns 0.
            return lookUps.getAndSet(0);
        }
    }
}
