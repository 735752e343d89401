/*
 * Wraps an ADArrayList so that each inserting method shown here first asks a BoundsEnforcer
 * whether the requested number of elements fits, and delegates to the base list only when it
 * agrees. Every constructor builds its own enforcer through BoundsEnforcer.Builder. It hands the
 * builder this list and an upper limit and, depending on the overload, a policy, a service name
 * and an override property name. Later changes to the limit, the policy or the 80 percent warning
 * go to that same enforcer, which callers can also reach through getBoundsEnforcer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    /// <summary>
    /// Overloads that take initialCapacity pass it to the base list, and the others use the base
    /// list's default constructor. Overloads without a policy never call withPolicy, so the
    /// builder's own default applies.
    /// </summary>
    public class BoundedArrayList<E> : ADArrayList<E>, IBoundedCollection
    {
        private const long serialVersionUID = 1L;
		
        /// <summary>
        /// Created once per list in the constructor and never replaced; every capacity check and
        /// every limit or policy update goes through it.
        /// </summary>
        private readonly BoundsEnforcer boundsEnforcer;

        /// <summary>
        /// Constructs Bounded array list.
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="upperLimit"></param>
        public BoundedArrayList(int initialCapacity, int upperLimit) :
            base(initialCapacity)
        {
            // The builder receives this list itself during construction, which ties the enforcer
            // to this instance.
            boundsEnforcer = new BoundsEnforcer.Builder()
                .withCollection(this).withUpperLimit(upperLimit).build();
        }

        /// <summary>
        /// Constructs a bounded array list without initial capacity. 
        /// </summary>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        public BoundedArrayList(int upperLimit, BoundsPolicy policy)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().
                withCollection(this).
                withUpperLimit(upperLimit).
                withPolicy(policy).
                build();
        }

        /// <summary>
        /// Constructs a bounded array list. 
        /// - Initial Capacity override the default capacity
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedArrayList(int initialCapacity, int upperLimit, BoundsPolicy policy, string serviceName, string propertyName)
            : base(initialCapacity)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().
                withCollection(this).
                withUpperLimit(upperLimit).
                withPolicy(policy).
                withServiceName(serviceName).
                withOverridePropertyName(propertyName).
                build();
        }

        /// <summary>
        /// Constructor for bounded array list which will not have initial capacity
        /// - This will use the serviceName and propertyName to determine bounds policy
        ///  </summary>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedArrayList(int upperLimit, BoundsPolicy policy, string serviceName, string propertyName)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().
                withCollection(this).
                withUpperLimit(upperLimit).
                withPolicy(policy).
                withServiceName(serviceName).
                withOverridePropertyName(propertyName).
                build();
        }

        /// <summary>
        /// Constructor for Bounded Array list
        /// </summary>
        /// <param name="upperLimit"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedArrayList(int upperLimit, string serviceName, string propertyName)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().
                withCollection(this).
                withUpperLimit(upperLimit).
                withServiceName(serviceName).
                withOverridePropertyName(propertyName).
                build();
        }

        /// <summary>
        ///  Bounded Array list constructor
        /// - Initial capacity overrides default
        ///  </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="upperLimit"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedArrayList(int initialCapacity, int upperLimit, string serviceName, string propertyName)
            : base(initialCapacity)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().
                withCollection(this).
                withUpperLimit(upperLimit).
                withServiceName(serviceName).
                withOverridePropertyName(propertyName).
                build();
        }

        public virtual void _resize(int newLimit)
        {
        }

        /// <summary>
        /// Adds only after checkCapacity(1) agrees. When it refuses, the list is unchanged and
        /// false is returned, because added keeps its initial value.
        /// </summary>
        public override bool add(E e)
        {
            bool added = false;

            if (boundsEnforcer.checkCapacity(1))
            {
                added = base.add(e);
            }

            return added;
        }

        /// <summary>
        /// The whole batch is checked at once with c.Count, so insertion is all or nothing: for
        /// three elements the enforcer is asked about 3, and if it refuses, none of them are
        /// inserted. A null c fails on c.Count before the base list is touched.
        /// </summary>
        public override bool addAll<T1>(int index, ICollection<T1> c)
        {
            bool added = false;
            if (boundsEnforcer.checkCapacity(c.Count))
            {
                added = base.addAll(index, c);
            }
            return added;
        }

        /// <summary>
        /// Same all-or-nothing check as the indexed overload, appending at the end when the
        /// enforcer accepts c.Count more elements.
        /// </summary>
        public override bool addAll<T1>(ICollection<T1> c)
        {
            bool added = false;

            if (boundsEnforcer.checkCapacity(c.Count))
            {
                added = base.addAll(c);
            }

            return added;
        }

        /// <summary>
        /// Because it returns void, this overload cannot report a refusal: when checkCapacity(1)
        /// says no, the element is silently not inserted.
        /// </summary>
        public override void add(int index, E element)
        {
            if (boundsEnforcer.checkCapacity(1))
            {
                base.add(index, element);
            }
        }

        /// <summary>
        /// Reports the exact element count from size().
        /// </summary>
        public virtual int getCurrentSize()
        {
            return this.size();
        }

        /// <summary>
        /// Forwards the new bound to the enforcer; nothing in this method removes elements.
        /// </summary>
        public virtual void setNewUpperBound(int newUpperBound)
        {
            this.boundsEnforcer.setNewLimit(newUpperBound);
        }

        public virtual void setNewPolicy(BoundsPolicy? policy)
        {
            this.boundsEnforcer.setNewPolicy(policy);
        }

        /// <summary>
        /// Exposes the private enforcer as SharedBoundsEnforcer, so callers act on the same
        /// instance the insert checks use.
        /// </summary>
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
