/*
 * Concurrent reference hash map that caps new keys through a BoundsEnforcer unless built with
 * skipCapacityCheck; in that mode inserts are not gated by the enforcer, and growth is handled by
 * background purges of stale entries. put and putIfAbsent let a write through when the key already
 * has a value, when checks are skipped, or when the enforcer grants room for one entry. Every call
 * then runs schedulePurgeIfNeeded. In skip mode, that method uses an interlocked flag so at most
 * one purge is pending, and it queues the purge on the thread pool once the size exceeds
 * purgeThreshold. The purge then resets that threshold from the size left afterwards.
 */
using System;
using System.Linq;
using System.Threading;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;
using AlviRel.Log;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    public class BoundedConcurrentReferenceHashMap<K, V> : ConcurrentReferenceHashMap<K, V>, IBoundedCollection where K : class where V : class
    {
        private static ILogger baseLogger = new LazyLogger("com.alvirel.util.boundedcollections.BoundedConcurrentReferenceHashMap");
        /// <summary>
        /// Rate-limited logger wrapped around baseLogger; every purge message in this class is
        /// written through it.
        /// </summary>
        private static ILogger logger = LogManager.CreateRateLimitLogger(baseLogger, 10, 60000);

        /// <summary>
        /// One enforcer per map. In skip mode put and putIfAbsent never call its checkCapacity, but
        /// invokePurge still reads its upper limit.
        /// </summary>
        private readonly BoundsEnforcer boundsEnforcer;
        /// <summary>
        /// Set only by the two constructors that take skipCapacityCheck. When true, inserts bypass
        /// the enforcer and growth is controlled by background purges instead.
        /// </summary>
        private readonly bool skipCapacityCheck_;
        /// <summary>
        /// Size above which a purge is queued. It starts at upperLimit, is recomputed by
        /// invokePurge after each purge, and is used only in skip mode.
        /// </summary>
        private int purgeThreshold;
        /// <summary>
        /// Holds 0 or 1 and is switched with Interlocked.Exchange. A value of 1 means a purge is
        /// queued or running, which keeps at most one purge pending at a time.
        /// </summary>
        private int purgeInprogress;

        /// <summary>
        /// A map bounded to upperLimit entries under the default policy, with no service property
        /// that overrides the limit.
        /// </summary>
        public BoundedConcurrentReferenceHashMap(int initialCapacity, float loadFactor, int upperLimit) :
            this(initialCapacity, loadFactor, upperLimit, BoundedCollectionLimits.DEFAULT_BOUNDS_POLICY, null, null)
        {
        }

        /// <summary>
        ///  Create a new instance of bounded referenced hashmap.
        /// To change the policy, use <code>setNewPolicy</code>
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="loadFactor"></param>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedConcurrentReferenceHashMap(int initialCapacity, float loadFactor,
            int upperLimit, BoundsPolicy? policy, string serviceName, string propertyName) :
            base(initialCapacity, loadFactor) 
        {
            var builder = new BoundsEnforcer.Builder();
            builder.withCollection(this);
            builder.withUpperLimit(upperLimit);
            builder.withPolicy(policy);
            builder.withServiceName(serviceName);
            builder.withOverridePropertyName(propertyName);
            boundsEnforcer = builder.build();
            // The buffer percentage is fixed at 0.1 here; only the last overload lets the caller
            // choose it.
            boundsEnforcer.setBufferPct(0.1f);
            // This overload never enables skip mode, so purgeThreshold is set but not consulted
            // for maps built here.
            purgeThreshold = upperLimit;
        }

        /// <summary>
        ///  Create a new instance of bounded referenced hashmap.
        /// To change the policy, use <code>setNewPolicy</code>
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="loadFactor"></param>
        /// <param name="concurrencyLevel"></param>
        /// <param name="keyType"></param>
        /// <param name="valueType"></param>
        /// <param name="staleListener"></param>
        /// <param name="option"></param>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedConcurrentReferenceHashMap(int initialCapacity, float loadFactor,
            int concurrencyLevel, ConcurrentReferenceHashMap.ReferenceType keyType, ConcurrentReferenceHashMap.ReferenceType valueType, 
            ConcurrentReferenceHashMap.StaleEntryListener<V> staleListener, ConcurrentReferenceHashMap.Option option, 
            int upperLimit, BoundsPolicy? policy, string serviceName, string propertyName) :
            base(initialCapacity, loadFactor, concurrencyLevel, keyType, valueType, option, staleListener) 
        {
            var builder = new BoundsEnforcer.Builder();
            builder.withCollection(this);
            builder.withUpperLimit(upperLimit);
            builder.withPolicy(policy);
            builder.withServiceName(serviceName);
            builder.withOverridePropertyName(propertyName);
            boundsEnforcer = builder.build();
            boundsEnforcer.setBufferPct(0.1f);
            purgeThreshold = upperLimit;
        }

        /// <summary>
        ///  Create a new instance of bounded referenced hashmap.
        /// To change the policy, use <code>setNewPolicy</code>
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="loadFactor"></param>
        /// <param name="concurrencyLevel"></param>
        /// <param name="keyType"></param>
        /// <param name="valueType"></param>
        /// <param name="staleListener"></param>
        /// <param name="options"></param>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        /// <param name="skipCapacityCheck"></param>
        public BoundedConcurrentReferenceHashMap(int initialCapacity, float loadFactor,
            int concurrencyLevel, ConcurrentReferenceHashMap.ReferenceType keyType, ConcurrentReferenceHashMap.ReferenceType valueType, 
            ConcurrentReferenceHashMap.StaleEntryListener<V> staleListener, EnumSet options, 
            int upperLimit, BoundsPolicy? policy, string serviceName, string propertyName, bool skipCapacityCheck = false) :
            base(initialCapacity, loadFactor, concurrencyLevel, keyType, valueType, options, staleListener) 
        {
            // Stored first. The skipCapacityCheck parameter defaults to false, so omitting it
            // keeps normal enforcement.
            skipCapacityCheck_ = skipCapacityCheck;
            var builder = new BoundsEnforcer.Builder();
            builder.withCollection(this);
            builder.withUpperLimit(upperLimit);
            builder.withPolicy(policy);
            builder.withServiceName(serviceName);
            builder.withOverridePropertyName(propertyName);
            boundsEnforcer = builder.build();
			boundsEnforcer.setBufferPct(0.1f);
            purgeThreshold = upperLimit;
        }

        /// <summary>
        /// Create a new instance of a bounded refereneced hashmap with a option to increase or decrease
        /// the bounds buffer percentage and a custom action. 
        /// To change the policy, use <code>setNewPolicy</code>
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="loadFactor"></param>
        /// <param name="concurrencyLevel"></param>
        /// <param name="keyType"></param>
        /// <param name="valueType"></param>
        /// <param name="staleListener"></param>
        /// <param name="options"></param>
        /// <param name="upperLimit"></param>
        /// <param name="boundsBufferPercentage"></param>
        /// <param name="policy"></param>
        /// <param name="customAction"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        /// <param name="skipCapacityCheck"></param>
        public BoundedConcurrentReferenceHashMap(int initialCapacity, float loadFactor,
            int concurrencyLevel, ConcurrentReferenceHashMap.ReferenceType keyType, ConcurrentReferenceHashMap.ReferenceType valueType, 
            ConcurrentReferenceHashMap.StaleEntryListener<V> staleListener, EnumSet options, 
            int upperLimit, float boundsBufferPercentage, BoundsPolicy policy, ICustomAction? customAction, 
            string serviceName, string propertyName,
            bool skipCapacityCheck) :
            base(initialCapacity, loadFactor, concurrencyLevel, keyType, valueType, options, staleListener) 
        {
            skipCapacityCheck_ = skipCapacityCheck;
            var builder = new BoundsEnforcer.Builder();
            builder.withCollection(this);
            builder.withUpperLimit(upperLimit);
            builder.withPolicy(policy);
            builder.withAction(customAction);
            builder.withServiceName(serviceName);
            builder.withOverridePropertyName(propertyName);
            boundsEnforcer = builder.build();
            // Unlike the other overloads, this one takes the buffer percentage from the caller, as
            // passed by BoundedConcurrentReferenceHashMapBuilder.
            boundsEnforcer.setBufferPct(boundsBufferPercentage);
            purgeThreshold = upperLimit;
        }

        public override V put(K k, V v)
        {
            V retValue;
            // The conditions are tried in order and short-circuit. Replacing a key that already
            // has a value never consumes capacity, and in skip mode checkCapacity is not called at
            // all. Only a new key in normal mode asks the enforcer for one slot.
            if (get(k) != null ||
                skipCapacityCheck_ ||
                boundsEnforcer.checkCapacity(1))
            {
                retValue = base.put(k, v);
            }
            else
            {
                // Refused: nothing is stored and null is returned.
                retValue = default(V);
            }

            // Runs after every put, whether stored or refused, so growth past purgeThreshold is
            // noticed on the next write.
            schedulePurgeIfNeeded();
            return retValue;
        }

        public override V putIfAbsent(K k, V v)
        {
            V retValue;
            // Same gate and order as put: existing key first, then skip mode, then one slot from
            // the enforcer.
            if (get(k) != null ||
                (skipCapacityCheck_ || boundsEnforcer.checkCapacity(1)))
            {
                retValue = base.putIfAbsent(k, v);
            }
            else
            {
                retValue = default(V);
            }

            schedulePurgeIfNeeded();
            return retValue;
        }

        public virtual void _resize(int newLimit)
        {
            // Purges stale entries synchronously on the caller's thread, unlike the background
            // purge scheduled from put.
            this.purgeStaleEntries();
        }

        public virtual int getCurrentSize()
        {
            return fastApproximateSize();
        }

        public virtual void setNewUpperBound(int newUpperBound)
        {
            boundsEnforcer.setNewLimit(newUpperBound);
        }

        public virtual void setNewPolicy(BoundsPolicy? policy)
        {
            this.boundsEnforcer.setNewPolicy(policy);
        }

        public virtual SharedBoundsEnforcer getBoundsEnforcer()
        {
            return this.boundsEnforcer;
        }

        public virtual void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning)
        {
            this.boundsEnforcer.setShouldIssue80PercentWarning(shouldIssue80PercentWarning);
        }

        private void schedulePurgeIfNeeded()
        {
            // Outside skip mode the enforcer limits growth, so no purge is scheduled.
            if (!skipCapacityCheck_)
                return;

            // Exchange sets the flag to 1 and returns the old value. An old value of 1 means
            // another purge is already pending, so this call returns without doing anything.
            if (Interlocked.Exchange(ref purgeInprogress, 1) != 0)
                return;

            // For example, with upperLimit 500 and the initial threshold 500, the put that brings
            // the size to 501 queues onPurge with this map as its state. Otherwise the flag goes
            // back to 0 so a later put can check again.
            if (getCurrentSize() > purgeThreshold)
                ThreadPool.QueueUserWorkItem(onPurge, this);
            else
                Interlocked.Exchange(ref purgeInprogress, 0);
        }

        /// <summary>
        /// Thread-pool entry point. It is static, so the map arrives as the state object and is
        /// cast back.
        /// </summary>
        private static void onPurge(object boundedConcurrentReferenceHashMapObject)
        {
            BoundedConcurrentReferenceHashMap<K, V> boundedConcurrentReferenceHashMap =
                boundedConcurrentReferenceHashMapObject as BoundedConcurrentReferenceHashMap<K, V>;
            try
            {
                boundedConcurrentReferenceHashMap.invokePurge();
            }
            catch(Exception e)
            {
                // Exceptions are logged instead of rethrown, since an exception escaping a
                // thread-pool work item would end the process.
                logger.Warn($"Exception while purging stale entries {e}");
            }
            finally
            {
                // Runs even after a failure, so the flag always returns to 0 and a later put can
                // schedule the next purge.
                Interlocked.Exchange(ref boundedConcurrentReferenceHashMap.purgeInprogress, 0);
            }
        }

        private void invokePurge()
        {
            logger.Info($"Purging stale entries, as the count of entries breached threshold of {purgeThreshold}");
            this.purgeStaleEntries();
            int currentSize = this.getCurrentSize();
            // Example: with upperLimit 500, a size of 1001 or more after purging triggers this
            // warning.
            if (currentSize > 2 * this.boundsEnforcer.getUpperLimit())
            {
                logger.Warn($"Even after purging, the count of entries in the bounded concurrent hash map is rising. The current size is  - {currentSize} ");
            }
            // The new threshold is the remaining size plus a quarter of the limit (integer
            // division), never below the limit. With limit 500, 300 left gives max(425, 500) =
            // 500, and 700 left gives max(825, 500) = 825, so the next purge waits for about 125
            // more entries.
            this.purgeThreshold = Math.Max(currentSize + this.boundsEnforcer.getUpperLimit() / 4, this.boundsEnforcer.getUpperLimit());
        }
    }
}
