/*
 * Pins the map, atomic, bounded-collection and array helpers to the results callers expect. The
 * map returns a key's previous value and null for a missing key. Compare-and-swap changes the
 * value only when the current value is the expected one. A full bounded collection is handled by
 * the policy in force, where a static override beats an enforcer's own policy.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.boot;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using Xunit;

namespace AlviRel.Coordinator.Tests.Util
{
    public class CollectionsTests
    {
        [Fact]
        public void HashMapFollowsJavaPutGetRemove()
        {
            Map<string, string> map = new HashMap<string, string>();
            // put returns the previous value: null for a new key, then "v1" when it is replaced.
            Assert.Null(map.put("k", "v1"));
            Assert.Equal("v1", map.put("k", "v2"));
            Assert.Equal("v2", map.Get("k"));
            Assert.Null(map.get("missing"));
            map.put("n", null);
            // A null value may be stored; remove returns that null and the key is gone, leaving
            // only "k".
            Assert.Null(map.remove("n"));
            Assert.False(map.containsKey("n"));
            Assert.Equal(1, map.Size);
        }

        [Fact]
        public void HashMapRejectsValueTypesThatCannotBeNull()
        {
            // Because get returns null for a missing key, a value type such as int is rejected
            // when the map is constructed.
            Assert.Throws<InvalidOperationException>(() => new HashMap<string, int>());
        }

        [Fact]
        public void CompareAndSwapOnlyWinsOnTheExpectedValue()
        {
            IntegerAdder adder = new IntegerAdder(3);
            // The current value is 3, so expecting 2 fails and leaves it unchanged.
            Assert.False(adder.compareAndSwap(2, 9));
            Assert.True(adder.compareAndSwap(3, 9));
            Assert.Equal(9, adder.get());
        }
    
        [Fact]
        public void ProviderTableKeepsTheLaterNameOfARepeatedPrefix()
        {
            Assert.Equal(JMSProviders.IBM_WEBSPHERE, JMSProviders.jmsPackageIDVsProviderName.get("ibm.mq"));
            // The test expects 10 package IDs, with a prefix that occurs twice holding the name of
            // its later entry.
            Assert.Equal(10, JMSProviders.jmsPackageID.Count);
        }

        [Fact]
        public void FullBoundedCollectionIsHandledByThePolicyInForce()
        {
            // A size of 2 with an upper bound of 2 means the collection is full.
            var collection = new SizedCollection { Size = 2 };
            var action = new CountingAction();
            var enforcer = new SharedBoundsEnforcer(collection, 2, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, action);
            Assert.False(enforcer.checkCapacity(1));
            // A 0.5 buffer lets the same check for one more element pass under
            // SILENT_FAIL_BOUND_EXCEEDED.
            enforcer.setBufferPct(0.5f);
            Assert.True(enforcer.checkCapacity(1));
            enforcer.setBufferPct(0f);
            enforcer.setNewPolicy(BoundsPolicy.CALL_ACTION_IF_BOUND_EXCEEDED);
            // Under CALL_ACTION_IF_BOUND_EXCEEDED the check still fails, and aboveCapacity runs
            // once.
            Assert.False(enforcer.checkCapacity(1));
            Assert.Equal(1, action.Calls);
            // The parser trims and ignores case. The override is static and applies to every
            // enforcer, so it is cleared in finally.
            SharedBoundsEnforcer.setOverridePolicy(SharedBoundsEnforcer.parseBoundsPolicyString(" exception_if_bound_exceeded "));
            try
            {
                Assert.ThrowsAny<Exception>(() => enforcer.checkCapacity(1));
            }
            finally
            {
                SharedBoundsEnforcer.setOverridePolicy(null);
            }
            // A name that is not a policy parses to null.
            Assert.Null(SharedBoundsEnforcer.parseBoundsPolicyString("FAIL"));
        }

        [Fact]
        public void ArrayOfStructsRendersItsElements()
        {
            // A data gatherer's value of type int?[] renders like any other array.
            Assert.Equal("12", com.alvirel.ee.util.collections.ArrayUtils.arrayFriendlyToString(new int?[] { 1, 2 }));
        }

        /// <summary>
        /// Only reports a size; the other members do nothing, so the enforcer decides solely from
        /// Size and its bound.
        /// </summary>
        private sealed class SizedCollection : IBoundedCollection
        {
            public int Size;

            public int getCurrentSize() => Size;
            public void _resize(int newLimit) { }
            public void setNewUpperBound(int newUpperBound) { }
            public void setNewPolicy(BoundsPolicy? policy) { }
            public SharedBoundsEnforcer getBoundsEnforcer() => null;
            public void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning) { }
        }

        /// <summary>
        /// Counts how often the enforcer calls aboveCapacity.
        /// </summary>
        private sealed class CountingAction : ICustomAction
        {
            public int Calls;

            public void aboveCapacity(IBoundedCollection collection) => Calls++;
            public void reset() { }
        }
    }
}
