using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections.bounded;

namespace com.alvirel.ee.agent.util.bounded.collections
{
	/// <summary>
	/// Bounded variation of the 'HashMap' class used by the AlviRel Agent.
	/// </summary>
	/// <param name="<K>"> the type of keys maintained by this map </param>
	/// <param name="<V>"> the type of mapped values </param>
	/// <since> 1.0, AlviRel 3.3.0 </since>
	public class BoundedHashMap<K, V> : com.alvirel.ee.util.csspecific.collections.ADHashMap<K, V>, IBoundedCollection where V : class
	{
		/// <summary>
		/// Kept only as a constant; nothing in this class reads it.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		/// One enforcer per map, created in every constructor with this map as its collection.
		/// </summary>
		private readonly BoundsEnforcer boundsEnforcer;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="upperLimit"> the upper bound for the number of entries in this map </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 3.3.0, AlviRel 2.7.0 </since>
		public BoundedHashMap(int initialCapacity, int upperLimit) : base(initialCapacity)
		{
			// The enforcer receives this map before construction finishes, so it must not rely on
			// the map's state yet.
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="loadFactor"> the load factor used to resize the underlying collection </param>
		/// <param name="upperLimit"> the upper bound for the number of entries in this map </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 3.3.0, AlviRel 2.7.0 </since>
		public BoundedHashMap(int initialCapacity, float loadFactor, int upperLimit) : base(initialCapacity, loadFactor)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="upperLimit"> the upper bound for the number of entries in this map. </param>
		/// <param name="policy"> the policy to apply when the bounds limit is hit. </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 3.5.0 </since>
		public BoundedHashMap(int upperLimit, BoundsPolicy policy)
		{
			// No base capacity is passed here, so the base class default capacity applies.
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="upperLimit"> the upper bound for the number of entries in this map </param>
		/// <param name="policy"> the policy to apply when the bounds limit is hit </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 3.8.0 </since>
		public BoundedHashMap(int initialCapacity, int upperLimit, BoundsPolicy? policy, string serviceName, string propertyName) : base(initialCapacity)
		{
			// Passing a null policy replaces the builder default with null rather than keeping it.
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="loadFactor"> the load factor used to resize the underlying collection </param>
		/// <param name="upperLimit"> the upper bound for the number of entries in this map </param>
		/// <param name="policy"> the policy to apply when the bounds limit is hit </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 3.8.0 </since>
		public BoundedHashMap(int initialCapacity, float loadFactor, int upperLimit, BoundsPolicy? policy, string serviceName, string propertyName) : base(initialCapacity, loadFactor)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="upperLimit"> the upper bound for the number of entries in this map. </param>
		/// <param name="policy"> the policy to apply when the bounds limit is hit. </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 3.8.0 </since>
		public BoundedHashMap(int upperLimit, BoundsPolicy policy, string serviceName, string propertyName)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}
		public BoundedHashMap(int upperLimit, string serviceName, string propertyName)
		{
			// No policy is given, so the default from BoundedCollectionLimits applies.
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="upperLimit"> the upper bound for the number of entries in this map </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 4.0.0 </since>
		public BoundedHashMap(int initialCapacity, int upperLimit, string serviceName, string propertyName) : base(initialCapacity)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="loadFactor"> the load factor used to resize the underlying collection </param>
		/// <param name="upperLimit"> the upper bound for the number of entries in this map </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 4.0.0 </since>
		public BoundedHashMap(int initialCapacity, float loadFactor, int upperLimit, string serviceName, string propertyName) : base(initialCapacity, loadFactor)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}

		/// <summary>
		/// Intentionally empty; changing the limit goes through setNewUpperBound instead.
		/// </summary>
		public virtual void _resize(int newLimit)
		{
		}

		/// <summary>
		/// Overwriting an existing key never grows the map, so only new keys are checked against
		/// the limit.
		/// </summary>
		public override V put(K k, V v)
		{
			V oldValue;
			oldValue = default(V);
			// A key mapped to null counts as absent here, so its overwrite is still
			// capacity-checked.
			if (get(k) != null || boundsEnforcer.checkCapacity(1))
			{
				// When the check refuses, the put is dropped and the default value is returned, as
				// if no old value existed.
				oldValue = base.put(k, v);
			}
			return oldValue;
		}

		public virtual int getCurrentSize()
		{
			// Reports the live entry count used by the enforcer for limit checks.
			return size();
		}

		public virtual void setNewUpperBound(int newUpperBound)
		{
			// Takes effect on the next put; entries already over the new limit are not removed.
			boundsEnforcer.setNewLimit(newUpperBound);
		}

		public virtual void setNewPolicy(BoundsPolicy? policy)
		{
			// A null policy is passed through to the enforcer unchanged.
			boundsEnforcer.setNewPolicy(policy);
		}

		public virtual SharedBoundsEnforcer getBoundsEnforcer()
		{
			return boundsEnforcer;
		}

		public virtual void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning)
		{
			// Only forwards the flag; the enforcer decides when the warning fires.
			boundsEnforcer.setShouldIssue80PercentWarning(shouldIssue80PercentWarning);
		}
	}
}
