using System.Collections.Generic;

using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.collections.bounded;

namespace com.alvirel.ee.agent.util.bounded.collections
{
	/// <summary>
	/// Bounded variation of the 'HashSet' class used by the AlviRel Agent.
	/// </summary>
	/// <param name="<E>"> the type of elements maintained by this set </param>
	/// <since> 1.0, AlviRel 3.3.0 </since>
	public class BoundedHashSet<E> : com.alvirel.ee.util.csspecific.collections.ADHashSet<E>, IBoundedCollection
	{
		/// <summary>
		/// Kept only as a constant; nothing in this class reads it.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		/// One enforcer per set, created in every constructor with this set as its collection.
		/// </summary>
		private readonly BoundsEnforcer boundsEnforcer;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="upperLimit"> the upper limit for the number of items to add to this collection </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 3.3.0, AlviRel 2.7.0 </since>
		public BoundedHashSet(int initialCapacity, int upperLimit) : base(initialCapacity)
		{
			// The enforcer receives this set before construction finishes, so it must not rely on
			// the set's state yet.
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="loadFactor"> the load factor used to resize the underlying collection </param>
		/// <param name="upperLimit"> the upper limit for the number of items to add to this collection </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 3.3.0, AlviRel 2.7.0 </since>
		public BoundedHashSet(int initialCapacity, float loadFactor, int upperLimit) : base(initialCapacity, loadFactor)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="upperLimit"> the upper limit for the number of items to add to this collection </param>
		/// <param name="policy"> the policy to apply when the set is full (exceed its <var>upperLimit</var>).
		/// </param>
		/// <since> 3.5.0 </since>
		public BoundedHashSet(int upperLimit, BoundsPolicy policy)
		{
			// No base capacity is passed here, so the base class default capacity applies.
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="upperLimit"> the upper limit for the number of items to add to this collection </param>
		/// <param name="policy"> the policy to apply when the set is full (exceed its <var>upperLimit</var>) </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound
		/// </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <seealso cref="BoundsPolicy"/>
		/// <since> 3.8.0 </since>
		public BoundedHashSet(int initialCapacity, int upperLimit, BoundsPolicy policy, string serviceName, string propertyName) : base(initialCapacity)
		{
			// Service and property names are both needed for any override lookup.
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}
		/// <summary>
		/// The scheduler manager is accepted but not used; no purge job is scheduled.
		/// </summary>
		public BoundedHashSet(int initialCapacity, int upperLimit, BoundsPolicy policy, string serviceName, string propertyName, IAgentSchedulerManager schedulerManager) : base(initialCapacity)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="loadFactor"> the load factor used to resize the underlying collection </param>
		/// <param name="upperLimit"> the upper limit for the number of items to add to this collection </param>
		/// <param name="policy"> the policy to apply when the set is full (exceed its <var>upperLimit</var>) </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound
		/// </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <seealso cref="BoundsPolicy"/>
		/// <since> 3.8.0 </since>
		public BoundedHashSet(int initialCapacity, float loadFactor, int upperLimit, BoundsPolicy policy, string serviceName, string propertyName) : base(initialCapacity, loadFactor)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="upperLimit"> the upper limit for the number of items to add to this collection </param>
		/// <param name="policy"> the policy to apply when the set is full (exceed its <var>upperLimit</var>) </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound
		/// </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <seealso cref="BoundsPolicy"/>
		/// <since> 3.8.0 </since>
		public BoundedHashSet(int upperLimit, BoundsPolicy policy, string serviceName, string propertyName)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withPolicy(policy).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}
		public BoundedHashSet(int upperLimit, string serviceName, string propertyName)
		{
			// No policy is given, so the default from BoundedCollectionLimits applies.
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="upperLimit"> the upper limit for the number of items to add to this collection </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound
		/// </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 4.0.0 </since>
		public BoundedHashSet(int initialCapacity, int upperLimit, string serviceName, string propertyName) : base(initialCapacity)
		{
			boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).withUpperLimit(upperLimit).withServiceName(serviceName).withOverridePropertyName(propertyName).build();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialCapacity"> the initial capacity of the hash map </param>
		/// <param name="loadFactor"> the load factor used to resize the underlying collection </param>
		/// <param name="upperLimit"> the upper limit for the number of items to add to this collection </param>
		/// <param name="serviceName"> the service name to check for property name change for upper bound </param>
		/// <param name="propertyName"> the property name to check for change for upper bound
		/// </param>
		/// <seealso cref="BoundedCollectionOverflowError"/>
		/// <since> 4.0.0 </since>
		public BoundedHashSet(int initialCapacity, float loadFactor, int upperLimit, string serviceName, string propertyName) : base(initialCapacity, loadFactor)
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
		/// Re-adding an element already present never grows the set, so it skips the capacity
		/// check.
		/// </summary>
		public override bool add(E e)
		{
			bool added = false;
			// contains runs first, so duplicates never trigger an overflow warning even at the
			// limit.
			if (contains(e) || boundsEnforcer.checkCapacity(1))
			{
				// A refused add returns false, the same result as adding a duplicate.
				added = base.add(e);
			}
			return added;
		}

		public virtual int getCurrentSize()
		{
			// Reports the live element count used by the enforcer for limit checks.
			return size();
		}

		public virtual void setNewUpperBound(int newUpperBound)
		{
			// Takes effect on the next add; elements already over the new limit are not removed.
			boundsEnforcer.setNewLimit(newUpperBound);
		}

		public virtual void setNewPolicy(BoundsPolicy? policy)
		{
			boundsEnforcer.setNewPolicy(policy);
		}

		public virtual SharedBoundsEnforcer getBoundsEnforcer()
		{
			return boundsEnforcer;
		}

		public virtual void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning)
		{
			boundsEnforcer.setShouldIssue80PercentWarning(shouldIssue80PercentWarning);
		}
	}
}
