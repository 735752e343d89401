/*
 * Concurrent hash set whose add and addAll first ask a per-instance BoundsEnforcer whether the new
 * elements fit. That enforcer is built from the constructor's limit, policy, service name and
 * override property name. The other members read the size or forward limit, policy and warning
 * changes to the enforcer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    public class BoundedConcurrentHashSet<E> : ADConcurrentHashSet<E>, IBoundedCollection
    {
        private readonly BoundsEnforcer boundsEnforcer;

        /// <summary>
        /// Creates a Bounded Concurrent HashSet with the specified upperLimit, policy, serviceName
        /// and propertyName. The initial capacity of the Set will be the default initial capacity. 
        /// </summary>
        /// <param name="upperLimit"></param>
        /// <param name="policy"></param>
        /// <param name="serviceName"></param>
        /// <param name="propertyName"></param>
        public BoundedConcurrentHashSet(int upperLimit, BoundsPolicy policy, string serviceName, string propertyName)
        {
            boundsEnforcer = new BoundsEnforcer.Builder()
                .withCollection(this).withUpperLimit(upperLimit).withPolicy(policy)
                .withServiceName(serviceName).withOverridePropertyName(propertyName).build();
        }

        public override bool add(E item)
        {
            // The && short-circuits, so base.add runs only after checkCapacity(1) agrees. An
            // element already in the set still goes through the check first and can be refused
            // even though it would not grow the set.
            return boundsEnforcer.checkCapacity(1) && base.add(item);
        }
        public override void addAll(IEnumerable<E> other)
        {
            // The count is needed for the capacity check, so any other IEnumerable is rejected.
            // For a null argument the message reads "null is not a type of ICollection".
            var otherCollection = other as ICollection<E>;
            if(otherCollection == null)
            {
                throw new ArgumentException((other?.GetType()?.FullName ?? "null") + " is not a type of ICollection");
            }

            // All or nothing: a batch of 5 is checked as 5, and if the check is refused none are
            // added; addAll gives the caller no indication either way.
            if (boundsEnforcer.checkCapacity(otherCollection.Count))
            {
                base.addAll(other);
            }
        }

        public SharedBoundsEnforcer getBoundsEnforcer()
        {
            return boundsEnforcer;
        }

        public int getCurrentSize()
        {
            return Count;
        }

        public void setNewPolicy(BoundsPolicy? policy)
        {
            this.boundsEnforcer.setNewPolicy(policy);
        }

        public void setNewUpperBound(int newUpperBound)
        {
            this.boundsEnforcer.setNewLimit(newUpperBound);
        }

        public void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning)
        {
            this.boundsEnforcer.setShouldIssue80PercentWarning(shouldIssue80PercentWarning);
        }

        public void _resize(int newLimit)
        {

        }
    }
}
