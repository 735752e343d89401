/*
 * Fluent builder for BoundedConcurrentReferenceHashMap. Each with-method overwrites one field and
 * returns this. build passes every field to the constructor that takes a buffer percentage, a
 * custom action and skipCapacityCheck. Because build only reads the current fields, one builder
 * can produce several maps, each with the settings in place at the moment of the call.
 */
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    public class BoundedConcurrentReferenceHashMapBuilder<TK, TV>
        where TK : class
        where TV : class
    {
        /// <summary>
        /// The fields the constructor leaves unset (custom action, service name, property name,
        /// options and stale entry listener) stay null until a with-method assigns them, and reach
        /// the map as null.
        /// </summary>
        private int _initialCapacity;
        private float _loadFactor;
        private int _upperLimit;
        private float _boundsBufferPercentage;
        private bool _skipCapacityCheck;
        private BoundsPolicy _policy;
        private ICustomAction? _customAction;
        private string? _serviceName;
        private string? _propertyName;
        private int _concurrencyLevel;
        private ConcurrentReferenceHashMap.ReferenceType _keyType;
        private ConcurrentReferenceHashMap.ReferenceType _valueType;
        private EnumSet? _options;
        private ConcurrentReferenceHashMap.StaleEntryListener<TV>? _staleEntryListener;

        public BoundedConcurrentReferenceHashMapBuilder()
        {
            _initialCapacity = 16;
            _loadFactor = 0.75f;
            _upperLimit = 500;
            _boundsBufferPercentage = 0.1f;
            _skipCapacityCheck = false;
            // DEFAULT_BOUNDS_POLICY is nullable. .Value throws InvalidOperationException if it has
            // no value, which would make creating the builder fail.
            _policy = BoundedCollectionLimits.DEFAULT_BOUNDS_POLICY.Value;
            _concurrencyLevel = 16;
            // Keys default to WEAK references and values to STRONG. No with-method changes
            // _valueType, so every built map keeps strong values.
            _keyType = ConcurrentReferenceHashMap.ReferenceType.WEAK;
            _valueType = ConcurrentReferenceHashMap.ReferenceType.STRONG;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withInitialCapacity(int initialCapacity)
        {
            _initialCapacity = initialCapacity;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withLoadFactor(float loadFactor)
        {
            _loadFactor = loadFactor;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withUpperLimit(int upperLimit)
        {
            _upperLimit = upperLimit;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withPolicy(BoundsPolicy policy)
        {
            _policy = policy;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withAction(ICustomAction? customAction)
        {
            _customAction = customAction;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withServiceName(string? serviceName)
        {
            _serviceName = serviceName;
            return this;
        }

        /// <summary>
        /// Passed to the map as its override property name.
        /// </summary>
        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withPropertyName(string? propertyName)
        {
            _propertyName = propertyName;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withConcurrencyLevel(int concurrencyLevel)
        {
            _concurrencyLevel = concurrencyLevel;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withKeyType(ConcurrentReferenceHashMap.ReferenceType keyType)
        {
            _keyType = keyType;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withOptions(EnumSet options)
        {
            _options = options;
            return this;
        }

        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withStaleEntryListener(ConcurrentReferenceHashMap.StaleEntryListener<TV>? staleEntryListener)
        {
            _staleEntryListener = staleEntryListener;
            return this;
        }

        /// <summary>
        /// One-way switch: nothing in the builder turns capacity checks back on. The built map then
        /// skips the enforcer on insert and relies on background purges above its purge threshold.
        /// </summary>
        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withNoCapacityCheck()
        {
            _skipCapacityCheck = true;
            return this;
        }

        /// <summary>
        /// Passed straight to the enforcer's setBufferPct when the map is built.
        /// </summary>
        public virtual BoundedConcurrentReferenceHashMapBuilder<TK, TV> withBoundsBufferPercentage(float boundsBufferPercentage)
        {
            _boundsBufferPercentage = boundsBufferPercentage;
            return this;
        }

        /// <summary>
        /// Arguments follow the map constructor's parameter order, with staleEntryListener before
        /// options, and upperLimit before boundsBufferPercentage and policy.
        /// </summary>
        public virtual BoundedConcurrentReferenceHashMap<TK, TV> build()
        {
            return new BoundedConcurrentReferenceHashMap<TK, TV>(
                _initialCapacity,
                _loadFactor,
                _concurrencyLevel,
                _keyType,
                _valueType,
                _staleEntryListener,
                _options,
                _upperLimit,
                _boundsBufferPercentage,
                _policy,
                _customAction,
                _serviceName,
                _propertyName,
                _skipCapacityCheck
            );
        }
    }
}
