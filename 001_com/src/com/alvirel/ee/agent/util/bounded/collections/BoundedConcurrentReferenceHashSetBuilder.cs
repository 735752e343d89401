using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;

namespace com.alvirel.ee.agent.util.bounded.collections
{
	/// <summary>
	/// Builder to build an instance of <seealso cref="BoundedConcurrentReferenceHashSet{T}"/>.
	/// </summary>
	/// @param <T> value parameter.
	/// @since 3.6.2.1
	public class BoundedConcurrentReferenceHashSetBuilder<T> where T : class
	{
		/// <summary>
		/// Internal variable to store initial capacity.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private int _initialCapacity = 16;
		/// <summary>
		/// Internal variable to store load factor.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private float _loadFactor = 0.75f;
		/// <summary>
		/// Internal variable to store upper upper limit.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private int _upperLimit = 500;
		/// <summary>
		/// Internal variable to store bounds buffer percentage.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private float _boundsBufferPercentage = 0.1f;
		/// <summary>
		/// Internal variable to store check capacity flag.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private bool _skipCapacityCheck = false;
		/// <summary>
		/// Internal variable to store bounds policy.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private BoundsPolicy _policy = BoundedCollectionLimits.DEFAULT_BOUNDS_POLICY.Value;
		/// <summary>
		/// Internal variable to store custom action.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private ICustomAction _customAction = null;
		/// <summary>
		/// Internal variable to store service name.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private string _serviceName;
		/// <summary>
		/// Internal variable to store property name.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private string _propertyName;
		/// <summary>
		/// Internal variable to store concurrency level.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private int _concurrencyLevel = 16;
		/// <summary>
		/// Internal variable to store key type.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.ReferenceType _keyType = com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.ReferenceType.WEAK;
		/// <summary>
		/// Internal variable to store option.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private EnumSet _options;
		/// <summary>
		/// Internal variable to store stale entry listener.
		/// 
		/// @since 3.6.2.1.
		/// </summary>
		private com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.StaleEntryListener _staleEntryListener;

		/// <summary>
		/// Sets initial capacity for builder, if not set a default is used.
		/// </summary>
		/// <param name="initialCapacity"> the initialCapacity to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withInitialCapacity(int initialCapacity)
		{
			// No range check is made here; the value is passed unchanged to the set constructor by
			// build.
			this._initialCapacity = initialCapacity;
			return this;
		}

		/// <summary>
		/// Sets load factor for builder, if not set a default is used.
		/// </summary>
		/// <param name="loadFactor"> the loadFactor to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withLoadFactor(float loadFactor)
		{
			// Stored as given; the default of 0.75 stays unless this is called.
			this._loadFactor = loadFactor;
			return this;
		}

		/// <summary>
		/// Sets upper limit of elements to be added/retained in this collection
		/// If not set a default is used.
		/// </summary>
		/// <param name="upperLimit"> the upperLimit to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withUpperLimit(int upperLimit)
		{
			// Default is 500; when a service and property name are also set, a configured override
			// can replace this value at construction.
			this._upperLimit = upperLimit;
			return this;
		}

		/// <summary>
		/// Sets policy applied when upper limit is hit, if not set a default is used.
		/// </summary>
		/// <param name="policy"> the policy to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withPolicy(BoundsPolicy policy)
		{
			// Replaces the default taken from BoundedCollectionLimits when the builder is created,
			// so calling this with the same value changes nothing.
			this._policy = policy;
			return this;
		}

		/// <summary>
		/// Sets custom action applied when upper limit is hit, if UseCustomAction policy is applied.
		/// </summary>
		/// <param name="customAction"> the custom action to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withAction(ICustomAction customAction)
		{
			// Stored as given; this builder does not check that the policy actually uses the
			// action.
			this._customAction = customAction;
			return this;
		}

		/// <summary>
		/// Sets service name to check property change for upperlimit, if not set no property change for upper limit is checked.
		/// </summary>
		/// <param name="serviceName"> the name to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withServiceName(string serviceName)
		{
			// Both this and the property name must be non-null for any override lookup to happen;
			// either alone is ignored.
			this._serviceName = serviceName;
			return this;
		}

		/// <summary>
		/// Sets property name to check change for upperlimit, if not set no property change for upper limit is checked.
		/// </summary>
		/// <param name="propertyName"> the name to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withPropertyName(string propertyName)
		{
			// A name starting with "Tx-" is looked up in node properties; any other name is read
			// from system properties and config updates.
			this._propertyName = propertyName;
			return this;
		}

		/// <summary>
		/// Sets concurrency level for builder, if not set a default is used.
		/// </summary>
		/// <param name="concurrencyLevel"> the concurrencyLevel to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withConcurrencyLevel(int concurrencyLevel)
		{
			// Default is 16, matching the default initial capacity.
			this._concurrencyLevel = concurrencyLevel;
			return this;
		}

		/// <summary>
		/// Sets key type for builder, if not set a default is used.
		/// </summary>
		/// <param name="keyType"> the keyType to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withKeyType(com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.ReferenceType keyType)
		{
			// Default is WEAK, so entries can disappear once their key is collected.
			this._keyType = keyType;
			return this;
		}

		/// <summary>
		/// Sets options to be used with collection operation, if not set a default is used.
		/// </summary>
		/// <param name="options"> the options to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withOptions(EnumSet options)
		{
			// Left null unless set; build passes null through to the set constructor.
			this._options = options;
			return this;
		}

		/// <summary>
		/// Sets stale entry listener, if not set none is used.
		/// </summary>
		/// <param name="staleEntryListener"> the staleEntryListener to set. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withStaleEntryListener(com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.StaleEntryListener staleEntryListener)
		{
			// Left null unless set; build passes null through to the set constructor.
			this._staleEntryListener = staleEntryListener;
			return this;
		}

		/// <summary>
		/// Sets capacity check flag, its optional and a default is its used.
		/// </summary>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withNoCapacityCheck()
		{
			// One-way switch: there is no method to turn the capacity check back on.
			this._skipCapacityCheck = true;
			return this;
		}

		/// <summary>
		/// Sets bounds buffer percentage. Optional and a default is used, if not specified.
		/// </summary>
		/// <param name="boundsBufferPercentage"> value to be set as bounds buffer percentage. </param>
		/// <returns> BoundedConcurrentReferenceHashSetBuilder builder for chaining. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSetBuilder<T> withBoundsBufferPercentage(float boundsBufferPercentage)
		{
			// Stored as a fraction, default 0.1; for example with limit 500 that fraction is 50.
			this._boundsBufferPercentage = boundsBufferPercentage;
			return this;
		}

		/// <summary>
		/// Build method to build an instance of the <seealso cref="BoundedConcurrentReferenceHashSet{T}"/> with all the params
		/// set in the builder.
		/// </summary>
		/// <returns> BoundedConcurrentReferenceHashSet bounded hash set. </returns>
		/// <since> 3.6.2.1 </since>
		public virtual BoundedConcurrentReferenceHashSet<T> build()
		{
			// Argument order must match the set constructor exactly; several neighbouring
			// parameters share a type and would compile if swapped.
			return new BoundedConcurrentReferenceHashSet<T>(_initialCapacity, _loadFactor, _concurrencyLevel, _keyType, _staleEntryListener, _options, _upperLimit, _boundsBufferPercentage, _policy, _customAction, _serviceName, _propertyName, _skipCapacityCheck);
		}
	}
}
