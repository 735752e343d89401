/*
 * Tests reflection-based helpers that reach members by name, and the fallbacks the callers rely
 * on. A null owner, an unknown member or a method that throws gives the default value, and a write
 * without an owner is dropped. A getter cache keeps one delegate per return type, the
 * OpenTelemetry suppression scope does nothing when OpenTelemetry is not there, and
 * ClearableThreadLocal.remove clears values across threads. The nested private classes provide
 * private, internal and public members for the helpers to bind.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Controller_api.OpenTelemetry;
using com.alvirel.ee.agent.util;
using Xunit;

namespace AlviRel.Coordinator.Tests
{
    public class SafeDelegateTests
    {
        private class Inner
        {
            internal string Name => "inner";
        }

        private class Outer
        {
            /// <summary>
            /// A private property, so the getter chain must reach non-public members; it returns a
            /// new Inner on each read.
            /// </summary>
            private Inner Child => new Inner();
        }

        private class OtherOuter
        {
            /// <summary>
            /// Same member names as Outer but a different type and public access, so a getter bound
            /// to Outer cannot be reused.
            /// </summary>
            public Inner Child { get; } = new Inner();
        }

        private class Counter
        {
            /// <summary>
            /// Written only through SafeSetter in the test, which needs NonPublic binding to reach
            /// it.
            /// </summary>
            private int _count;
            public int Count => _count;
        }

        private class Flaky
        {
            public int Calls;

            private int Next()
            {
                Calls++;
                // Only the first call throws; a second call would return 2, and the test proves it
                // never happens.
                if (Calls == 1)
                {
                    throw new InvalidOperationException("first call fails");
                }
                return Calls;
            }
        }

        [Fact]
        public void GetterBindsTheChainByNameOnEachRuntimeType()
        {
            var getter = new SafeGetter<string, object>("Child", "Name");

            // The chain resolves Outer.Child, then Inner.Name, giving "inner".
            Assert.Equal("inner", getter.Invoke(new Outer()));
            // Another owner type with the same member names is bound anew.
            Assert.Equal("inner", getter.Invoke(new OtherOuter()));
        }

        [Fact]
        public void GetterReturnsDefaultForANullOwnerOrAnUnknownMember()
        {
            Assert.Null(new SafeGetter<string, object>("Child", "Name").Invoke(null));
            // With int as the result type, the default for an unknown member is 0.
            Assert.Equal(0, new SafeGetter<int, object>("Missing").Invoke(new Outer()));
        }

        [Fact]
        public void SetterWritesByNameAndDropsAWriteWithoutOwner()
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var setter = new SafeSetter<object, int>(typeof(Counter), new[] { "_count" }, flags);
            var counter = new Counter();

            setter.Invoke(counter, 5);
            // With no owner the write is ignored, so the count stays at the 5 written before.
            setter.Invoke(null, 7);

            Assert.Equal(5, counter.Count);
        }

        [Fact]
        public void MethodThatThrowsReturnsDefaultAndIsNotCalledAgain()
        {
            var next = new ZeroParameterInstanceMethod<int, object>(typeof(Flaky), "Next");
            var flaky = new Flaky();

            // The exception is caught inside the helper and 0 is returned; after that the method
            // is not called again, so Calls stays at 1.
            Assert.Equal(0, next.Invoke(flaky));
            Assert.Equal(0, next.Invoke(flaky));
            Assert.Equal(1, flaky.Calls);
        }

        [Fact]
        public void VoidCallRunsAMethodThatReturnsAValue()
        {
            var stack = new Stack<int>(new[] { 1 });

            // The void wrapper runs Pop, which returns a value, and discards that value; the stack
            // holding 1 ends empty.
            new ZeroParameterInstanceMethod<object>(typeof(Stack<int>), "Pop").Invoke(stack);

            Assert.Empty(stack);
        }

        [Fact]
        public void CachedGettersOfOneMemberServeEachReturnType()
        {
            var inner = new Inner();

            Assert.Equal("inner", DynamicMethodUtils.InitOnceGetterDelegateCache<string, object>(inner, "Name").Call(inner));
            // The same member asked for with object as the return type gets its own cached
            // delegate.
            Assert.Equal("inner", DynamicMethodUtils.InitOnceGetterDelegateCache<object, object>(inner, "Name").Call(inner));
        }

        [Fact]
        public void SuppressionScopeIsInertWhenOpenTelemetryIsAbsent()
        {
            Assert.False(SuppressInstrumentationScope.IsSuppressed);
            Assert.Null(SuppressInstrumentationScope.Begin());
        }

        [Fact]
        public void ClearableThreadLocalRemoveDropsTheValuesOfAllThreads()
        {
            var local = new ClearableThreadLocal<string>();
            local.set("main");
            string seenByOther = "unset";
            // The other thread sets its own value and then removes; remove is expected to clear
            // the main thread's value as well.
            var other = new Thread(() =>
            {
                local.set("other");
                local.remove();
                seenByOther = local.get();
            });
            other.Start();
            other.Join();

            Assert.Null(seenByOther);
            Assert.Null(local.get());
        }
    }
}
