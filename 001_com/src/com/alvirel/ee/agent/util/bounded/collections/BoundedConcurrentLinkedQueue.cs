/*
 * Concurrent linked queue in which offer and addAll delegate to the base queue only after a
 * per-instance BoundsEnforcer accepts the number of elements being added, returning false
 * otherwise. The constructors differ only in which of policy, service name and override property
 * name they pass to the builder alongside the upper limit. The remaining members report size() and
 * forward limit, policy and warning changes to the enforcer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    public class BoundedConcurrentLinkedQueue<E> : ADConcurrentLinkedQueue<E>, IBoundedCollection
    {
        private const long serialVersionUID = 1L;

        public virtual void _resize(int newLimit)
        {
        }

        private readonly BoundsEnforcer boundsEnforcer;

        /// <summary>
        /// Only a limit is given, so the enforcer is built without a policy, service name or
        /// property name.
        /// </summary>
        public BoundedConcurrentLinkedQueue(int upperLimit)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this)
                .withUpperLimit(upperLimit).build();
        }

        public BoundedConcurrentLinkedQueue(int upperLimit, BoundsPolicy policy)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().
                withCollection(this).withUpperLimit(upperLimit).
            withPolicy(policy).build();
        }

        public BoundedConcurrentLinkedQueue(int upperLimit, BoundsPolicy policy, string serviceName, string propertyName)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().withCollection(this).
                withUpperLimit(upperLimit).withPolicy(policy).
                withServiceName(serviceName).withOverridePropertyName(propertyName).build();
        }

        public BoundedConcurrentLinkedQueue(int upperLimit, string serviceName, string propertyName)
        {
            boundsEnforcer = new BoundsEnforcer.Builder().
                withCollection(this).withUpperLimit(upperLimit).
                withServiceName(serviceName).withOverridePropertyName(propertyName).build();
        }

        public override bool offer(E e)
        {
            bool added = false;
            // A refused check leaves the queue untouched and returns false, since added starts
            // false.
            if (boundsEnforcer.checkCapacity(1))
            {
                added = base.offer(e);
            }
            return added;
        }


        public override bool addAll<T1>(ICollection<T1> c)
        {
            bool added = false;

            // The whole collection is checked as one request of c.Count elements, so a refusal
            // adds none of them; a null c throws on c.Count.
            if (boundsEnforcer.checkCapacity(c.Count))
            {
                added = base.addAll(c);
            }

            return added;
        }

        public virtual int getCurrentSize()
        {
            // Exact element count via size().
            return this.size();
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
            return boundsEnforcer;
        }

        public virtual void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning)
        {
            this.boundsEnforcer.setShouldIssue80PercentWarning(shouldIssue80PercentWarning);
        }
    }
}
