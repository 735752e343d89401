using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    /// <summary>
    /// A concurrent map that refuses new keys beyond the limit but always lets existing keys be
    /// overwritten.
    /// </summary>
    public class BoundedConcurrentHashMap<K, V> : ADConcurrentHashMap<K, V>, IBoundedCollection where V : class
    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// Passed to the enforcer as its buffer percentage, as a fraction: 0.1 stands for ten
        /// percent.
        /// </summary>
        private const float BOUNDS_BUFFER_PCT = 0.1f;

        private readonly BoundsEnforcer boundsEnforcer;

        /// <summary>
        /// Constructor for BoundedConcurrentHashMap
        /// - <code>IBoundedCollection</code> will enforce infraction policy. To enforce on 
        /// ADConcurrentHashMap::put earlier, to enforce on base.put then use <code>BoundsEnforcer.checkCapacity()</code>
        /// </summary>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedConcurrentHashMap(int upperLimit, BoundsPolicy policy, string serviceName, 
            string propertyName)
        {
            // Every constructor builds the enforcer and then sets the same buffer, so a new
            // constructor needs both steps to behave the same.
            boundsEnforcer = new BoundsEnforcer.Builder()
                .withCollection(this).withUpperLimit(upperLimit)
                .withPolicy(policy).withServiceName(serviceName)
                .withOverridePropertyName(propertyName).build();

            boundsEnforcer.setBufferPct(BOUNDS_BUFFER_PCT);
        }

        /// <summary>
        /// Constructor for BoundedConcurrentHashMap
        /// - <code>IBoundedCollection</code> will enforce infraction policy. To enforce on 
        /// ADConcurrentHashMap::put earlier, to enforce on base.put then use <code>BoundsEnforcer.checkCapacity()</code>
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedConcurrentHashMap(int initialCapacity, int upperLimit, BoundsPolicy policy, 
            string serviceName, string propertyName)
            : base(initialCapacity)
        {
            boundsEnforcer = new BoundsEnforcer.Builder()
                .withCollection(this).withUpperLimit(upperLimit)
                .withPolicy(policy).withServiceName(serviceName)
                .withOverridePropertyName(propertyName).build();

            boundsEnforcer.setBufferPct(BOUNDS_BUFFER_PCT);
        }

        /// <summary>
        /// Constructor for BoundedConcurrentHashMap (Without Initial Capacity)
        ///  - <code>IBoundedCollection</code> will enforce infraction policy. To enforce on 
        /// ADConcurrentHashMap::put earlier, to enforce on base.put then use <code>BoundsEnforcer.checkCapacity()</code>
        /// </summary>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="action"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedConcurrentHashMap(int upperLimit, BoundsPolicy policy, 
            ICustomAction? action, string serviceName, string propertyName)
        {
            boundsEnforcer = new BoundsEnforcer.Builder()
                .withCollection(this).withUpperLimit(upperLimit)
                .withPolicy(policy).withAction(action)
                .withServiceName(serviceName).withOverridePropertyName(propertyName).build();
				// The custom action is handed to the enforcer, which decides when it runs.
				boundsEnforcer.setBufferPct(BOUNDS_BUFFER_PCT);
        }

        /// <summary>
        /// Constructor for BoundedConcurrentHashMap (Without policy option) 
        ///  - <code>IBoundedCollection</code> will enforce infraction policy. To enforce on 
        /// ADConcurrentHashMap::put earlier, to enforce on base.put then use <code>BoundsEnforcer.checkCapacity()</code>
        /// </summary>
        /// <param name="upperLimit"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedConcurrentHashMap(int upperLimit, string serviceName, string propertyName)
        {
            boundsEnforcer = new BoundsEnforcer.Builder()
                .withCollection(this).withUpperLimit(upperLimit)
                .withServiceName(serviceName).withOverridePropertyName(propertyName).build();
            boundsEnforcer.setBufferPct(BOUNDS_BUFFER_PCT);
        }

        /// <summary>
        /// Constructor for BoundedConcurrentHashMap (Without policy option).
        ///  - <code>IBoundedCollection</code> will enforce infraction policy. To enforce on 
        /// ADConcurrentHashMap::put earlier, to enforce on base.put then use <code>BoundsEnforcer.checkCapacity()</code>
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="upperLimit"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedConcurrentHashMap(int initialCapacity, int upperLimit, 
            string serviceName, string propertyName)
            : base(initialCapacity)
        {
            boundsEnforcer = new BoundsEnforcer.Builder()
                .withCollection(this).withUpperLimit(upperLimit)
                .withServiceName(serviceName).withOverridePropertyName(propertyName).build();
            boundsEnforcer.setBufferPct(BOUNDS_BUFFER_PCT);
        }

        /// <summary>
        /// Constructor for Bounded concurrent hash map. 
        /// </summary>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        /// <param name="schedulerManager"></param>
        public BoundedConcurrentHashMap(int upperLimit, BoundsPolicy policy, string serviceName, 
            string propertyName, IAgentSchedulerManager schedulerManager)
        {
            // The scheduler manager is accepted but not used here.
            boundsEnforcer = new BoundsEnforcer.Builder().
                withCollection(this).withUpperLimit(upperLimit).
                withPolicy(policy).withServiceName(serviceName).
                withOverridePropertyName(propertyName).build();

            boundsEnforcer.setBufferPct(BOUNDS_BUFFER_PCT);
        }

        /// <summary>
        /// Left empty: changing the limit does not evict entries.
        /// </summary>
        public virtual void _resize(int newLimit)
        {
        }


        /// <summary>
        /// An existing key skips the capacity check because replacing a value does not grow the
        /// map. The get and the put are separate steps, so concurrent writers can push the count
        /// slightly past the limit.
        /// </summary>
        public override V put(K k, V v)
        {
            V value;

            if (get(k) != null
				|| boundsEnforcer.checkCapacity(1)
				)
            {
                value = base.put(k, v);
            }
            else
            {
                // A refused put returns null, the same result as a successful put of a new key, so
                // callers cannot tell the two apart.
                value = default(V);
            }

            return value;
        }


        /// <summary>
        /// Same rule as put: present keys always pass, and a refusal returns null just like a
        /// successful insert.
        /// </summary>
        public override V putIfAbsent(K k, V v)
        {
            V value;

            if (get(k) != null
				|| boundsEnforcer.checkCapacity(1)
				)
            {
                value = base.putIfAbsent(k, v);
            }
            else
            {
                value = default(V);
            }

            return value;
        }

        /// <summary>
        /// Approximate because the map is concurrent; checks based on it are not exact under
        /// contention.
        /// </summary>
        public virtual int getCurrentSize()
        {
            return this.fastApproximateSize();
        }

        public virtual void setNewUpperBound(int newUpperBound)
        {
            this.boundsEnforcer.setNewLimit(newUpperBound);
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
    }
}
