/*
 * Unit-tests BoundsEnforcer against a fake collection whose size each test sets directly, a
 * handler that records overflow notices, and an action that counts its calls. Build wires all
 * three into an enforcer with a limit and a policy; checkCapacity(n) then answers whether n more
 * items fit. The override policy and the node properties are static, so Dispose resets both after
 * every test. Otherwise a leftover override or property would change later enforcers.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;
using com.alvirel.ee.util.csspecific.collections;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Bounds enforcement: an insert that would pass the limit is refused, and the policy says what
    /// else happens; limits and policies can be changed by node property.
    /// </summary>
    public class BoundsEnforcerTests : IDisposable
    {
        /// <summary>
        /// Only getCurrentSize carries data; the other members do nothing, and getBoundsEnforcer
        /// returns null.
        /// </summary>
        private sealed class FakeCollection : IBoundedCollection
        {
            internal int Size;
            public int getCurrentSize() { return Size; }
            public void _resize(int newLimit) { }
            public void setNewUpperBound(int newUpperBound) { }
            public void setNewPolicy(BoundsPolicy? policy) { }
            public SharedBoundsEnforcer getBoundsEnforcer() { return null; }
            public void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning) { }
        }

        private sealed class RecordingHandler : IBoundsOverFlowHandler
        {
            internal readonly List<BoundsEnforcer> Overflows = new List<BoundsEnforcer>();
            public void onCollectionOverFlow(BoundsEnforcer boundsEnforcer) { Overflows.Add(boundsEnforcer); }
        }

        private sealed class RecordingAction : ICustomAction
        {
            internal int Calls;
            public void aboveCapacity(IBoundedCollection collection) { Calls++; }
            public void reset() { }
        }

        private readonly FakeCollection collection = new FakeCollection();
        private readonly RecordingHandler handler = new RecordingHandler();

        public void Dispose()
        {
            SharedBoundsEnforcer.setOverridePolicy(null);
            BoundsEnforcer.updateNodeProperties(new ADHashMap<string, string>());
        }

        /// <summary>
        /// When no property is given, the service name is null as well; when one is given,
        /// "TestService" is paired with it as the override property name.
        /// </summary>
        private BoundsEnforcer Build(int limit, BoundsPolicy policy, ICustomAction action = null, string property = null)
        {
            return new BoundsEnforcer.Builder().withCollection(collection).withUpperLimit(limit).withPolicy(policy)
                .withBoundsOverFlowHandler(handler).withAction(action)
                .withServiceName(property == null ? null : "TestService").withOverridePropertyName(property).build();
        }

        [Fact]
        public void InsertsUpToTheLimitFit()
        {
            BoundsEnforcer enforcer = Build(3, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED);
            collection.Size = 2;
            // 2 existing plus 1 new equals the limit of 3, so an insert that reaches the limit
            // exactly still fits.
            Assert.True(enforcer.checkCapacity(1));
            Assert.Empty(handler.Overflows);
        }

        [Fact]
        public void WarnPolicyRefusesAndNotifiesTheHandlerOnEachOverflow()
        {
            BoundsEnforcer enforcer = Build(3, BoundsPolicy.WARN_IF_BOUND_EXCEEDED);
            // 3 plus 1 gives 4, which is over the limit of 3.
            collection.Size = 3;
            Assert.False(enforcer.checkCapacity(1));
            Assert.False(enforcer.checkCapacity(1));
            // The handler is called on every refused insert, not only the first.
            Assert.Equal(2, handler.Overflows.Count);
            Assert.Same(enforcer, handler.Overflows[0]);
        }

        [Fact]
        public void SilentPolicyRefusesWithoutNotifying()
        {
            BoundsEnforcer enforcer = Build(1, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED);
            collection.Size = 1;
            Assert.False(enforcer.checkCapacity(1));
            Assert.Empty(handler.Overflows);
        }

        [Fact]
        public void ExceptionPolicyThrowsAfterNotifying()
        {
            BoundsEnforcer enforcer = Build(1, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED);
            collection.Size = 1;
            // ThrowsAny is used and the type is compared by name, so any exception class named
            // BoundsExceededException passes.
            Exception e = Assert.ThrowsAny<Exception>(() => enforcer.checkCapacity(1));
            Assert.Equal("BoundsExceededException", e.GetType().Name);
            Assert.Single(handler.Overflows);
        }

        [Fact]
        public void ActionPolicyCallsTheAction()
        {
            RecordingAction action = new RecordingAction();
            BoundsEnforcer enforcer = Build(1, BoundsPolicy.CALL_ACTION_IF_BOUND_EXCEEDED, action);
            collection.Size = 1;
            Assert.False(enforcer.checkCapacity(1));
            // Under the action policy the action runs and the overflow handler is not called
            // (checked next).
            Assert.Equal(1, action.Calls);
            Assert.Empty(handler.Overflows);
        }

        [Fact]
        public void OverridePolicyWinsOverTheOwnPolicy()
        {
            BoundsEnforcer enforcer = Build(1, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED);
            // The override is static and set after the enforcer is built, so it takes effect at
            // check time, not at construction.
            SharedBoundsEnforcer.setOverridePolicy(BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED);
            collection.Size = 1;
            Assert.False(enforcer.checkCapacity(1));
            // Once the override is cleared, the enforcer's own exception policy applies again.
            SharedBoundsEnforcer.setOverridePolicy(null);
            Assert.ThrowsAny<Exception>(() => enforcer.checkCapacity(1));
        }

        [Theory]
        [InlineData("50,SILENT_FAIL_BOUND_EXCEEDED", 50, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED)]
        [InlineData("50", 50, BoundsPolicy.WARN_IF_BOUND_EXCEEDED)]
        [InlineData(",exception_if_bound_exceeded", 10, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED)]
        [InlineData("many", 10, BoundsPolicy.WARN_IF_BOUND_EXCEEDED)]
        public void PropertyValueSetsLimitAndPolicy(string value, int limit, BoundsPolicy policy)
        {
            BoundsEnforcer enforcer = Build(10, BoundsPolicy.WARN_IF_BOUND_EXCEEDED);
            enforcer.servicePropertyChanged(value);
            Assert.Equal(limit, enforcer.getUpperLimit());
            Assert.Equal(policy, enforcer.getPolicy());
        }

        [Fact]
        public void TxNodePropertyOverridesTheLimitAtConstruction()
        {
            // Only a property named exactly like the builder's override name is read at
            // construction: "7" replaces 100, and the non-numeric "x" leaves 100. The
            // "other-limit" entry is used by neither build.
            ADMap<string, string> properties = new ADHashMap<string, string>();
            properties.put("Tx-test-limit", "7");
            properties.put("Tx-bad", "x");
            properties.put("other-limit", "9");
            BoundsEnforcer.updateNodeProperties(properties);
            Assert.Equal(7, Build(100, BoundsPolicy.WARN_IF_BOUND_EXCEEDED, property: "Tx-test-limit").getUpperLimit());
            Assert.Equal(100, Build(100, BoundsPolicy.WARN_IF_BOUND_EXCEEDED, property: "Tx-bad").getUpperLimit());
        }

        [Theory]
        [InlineData(" warn_if_bound_exceeded ", BoundsPolicy.WARN_IF_BOUND_EXCEEDED)]
        [InlineData("CALL_ACTION_IF_BOUND_EXCEEDED", BoundsPolicy.CALL_ACTION_IF_BOUND_EXCEEDED)]
        public void PolicyNamesParseIgnoringCase(string text, BoundsPolicy expected)
        {
            // Surrounding spaces and letter case are ignored when the name is parsed.
            Assert.Equal(expected, SharedBoundsEnforcer.parseBoundsPolicyString(text));
        }

        [Theory]
        [InlineData("sometimes")]
        [InlineData("7")]
        [InlineData(null)]
        public void OtherTextIsNoPolicy(string text)
        {
            // An unknown word, a number, and null all yield no policy rather than an error.
            Assert.Null(SharedBoundsEnforcer.parseBoundsPolicyString(text));
        }
    }
}
