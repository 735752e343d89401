/*
 * Drives InterceptorManager's begin and end with a hand-built MethodExecutionEnv and three test
 * interceptors that record into a shared Calls list. Before each test, the constructor clears that
 * list and the instance count, installs a factory over the three types, and registers the
 * delegator. The tests check the begin order, the reverse unwinding, skipped unknown names, the
 * reuse of a cached interceptor, and a terminating interceptor. The last test checks that a shared
 * CosmosDbExitInterceptor returns each thread's own task as its correlation object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlviRel.Agent.Interceptors;
using AlviRel.Agent.Interceptors.CosmosDb;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using Xunit;

namespace AlviRel.Agent.Tests
{
    public class InterceptorManagerTests
    {
        /// <summary>
        /// Static because the factory, not the test, creates the interceptors; the constructor
        /// clears it before each test.
        /// </summary>
        private static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// Being an ICachedInterceptor, one instance serves both calls in the first test, so
        /// Cleanup clears the argument it kept after each end.
        /// </summary>
        private class Timing : IInterceptor, ICachedInterceptor
        {
            public const string Name = "Test Timing";
            public static int Created;
            private object _argument;

            public Timing()
            {
                Created++;
            }

            public object MethodBegin(MethodExecutionEnv env)
            {
                // Returns the first argument (42) as the state that MethodEnd later receives.
                _argument = env.ParameterValues[0];
                Calls.Add($"begin timing {env.CurrentTransformationContextId}");
                return _argument;
            }

            public void MethodEnd(object state, MethodExecutionEnv env)
            {
                Calls.Add($"end timing {state} -> {env.Returnvalue}");
            }

            public string getName() => Name;

            public void Cleanup()
            {
                Calls.Add("cleanup timing");
                _argument = null;
            }
        }

        private class Failing : IInterceptor
        {
            public const string Name = "Test Failing";

            public object MethodBegin(MethodExecutionEnv env)
            {
                Calls.Add("begin failing");
                // An ordinary exception: the manager moves on, and the end phase still calls this
                // interceptor with null state.
                throw new InvalidOperationException("broken interceptor");
            }

            public void MethodEnd(object state, MethodExecutionEnv env)
            {
                Calls.Add($"end failing {state ?? "no state"}");
            }

            public string getName() => Name;
        }

        private class Stopping : IInterceptor
        {
            public const string Name = "Test Stopping";

            public object MethodBegin(MethodExecutionEnv env)
            {
                Calls.Add("begin stopping");
                // Ends the begin phase; the exception reaches the caller, later interceptors never
                // begin, and this one is not ended.
                throw new TerminateMethodExecutionException("stop", new ArgumentException());
            }

            public void MethodEnd(object state, MethodExecutionEnv env)
            {
                Calls.Add("end stopping");
            }

            public string getName() => Name;
        }

        private static MethodExecutionEnv Call(params string[] interceptorNames)
        {
            // Timing reports the context id 7, the first of the three ids given.
            var env = new MethodExecutionEnv
            {
                DeclaringType = "Shop.Checkout",
                MethodName = "Pay",
                ParameterValues = new object[] { 42 },
                InterceptorNames = interceptorNames,
                TransformationCtxIDs = new[] { 7, 8, 9 }
            };
            env.SetSignature("Pay");
            return env;
        }

        public InterceptorManagerTests()
        {
            Calls.Clear();
            Timing.Created = 0;
            // What the agent's start hands the interception path.
            DotNetAgent.InterceptorFactory = new InterceptorFactory(new[] { typeof(Timing), typeof(Failing), typeof(Stopping) }, false);
            // Installs the delegator implementation the manager's begin and end go through.
            BaseMethodInterceptorDelegatorBoot.register(new BaseMethodInterceptorDelegatorImpl());
        }

        [Fact]
        public void InterceptorsRunInOrderUnwindInReverseAndCachedOnesAreReused()
        {
            for (int call = 0; call < 2; call++)
            {
                // The unknown name in the middle leaves no entry in Calls.
                MethodExecutionEnv env = Call(Timing.Name, "No Such Interceptor", Failing.Name);
                InterceptorManager.MethodBegin(env);
                env.Returnvalue = "paid";
                InterceptorManager.MethodEnd(env);
            }

            // Ends run in the reverse of the begin order, and Timing's cleanup comes after its
            // end.
            var oneCall = new[] { "begin timing 7", "begin failing", "end failing no state", "end timing 42 -> paid", "cleanup timing" };
            Assert.Equal(oneCall.Concat(oneCall), Calls);
            // Two calls created only one Timing, so the cached instance was reused.
            Assert.Equal(1, Timing.Created);
        }

        [Fact]
        public void TerminatingInterceptorStopsTheBeginAndOnlyStartedOnesUnwind()
        {
            MethodExecutionEnv env = Call(Timing.Name, Stopping.Name, Failing.Name);

            Assert.Throws<TerminateMethodExecutionException>(() => InterceptorManager.MethodBegin(env));
            InterceptorManager.MethodEnd(env);

            // Returnvalue was never set, so Timing's end shows nothing after the arrow.
            Assert.Equal(new[] { "begin timing 7", "begin stopping", "end timing 42 -> ", "cleanup timing" }, Calls);
        }

        [Fact]
        public void ASharedAsyncExitInterceptorCorrelatesACallOnAnotherThreadWithThatCallsTask()
        {
            // One interceptor instance is shared by both threads.
            var interceptor = new CosmosDbExitInterceptor(null, new CosmosDbExitCollector());
            var first = Task.FromResult("first");
            var second = Task.FromResult("second");
            object seenFirst = null, seenSecond = null;

            // The first call is still ending on its thread when the second one ends on another.
            var firstThread = new Thread(() => seenFirst = interceptor.GetCorrelationObject(null, new object[] { null }, first));
            firstThread.Start();
            firstThread.Join();
            var secondThread = new Thread(() => seenSecond = interceptor.GetCorrelationObject(null, new object[] { null }, second));
            secondThread.Start();
            secondThread.Join();

            // Each thread gets back the exact task it passed in, not the one from the other call.
            Assert.Same(first, seenFirst);
            Assert.Same(second, seenSecond);
        }
    }
}
