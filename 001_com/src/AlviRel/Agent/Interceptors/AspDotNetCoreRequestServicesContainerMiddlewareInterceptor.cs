/*
 * Marks a request's entry at the request-services container middleware and, when the request's
 * services already exist in the HttpContext, starts the transaction at once by delegating to the
 * interceptor registered as "ASP.NET Core". MethodBegin records whether that happened, plus the
 * delegate's state, in an AspDotNetCoreEntryPointState that is both stored per thread and returned
 * as the call state. MethodEnd uses it to end the delegated transaction and clears the per-thread
 * field.
 */
using System;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Agent.Services.TransactionMonitor.AspDotNetCore;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;

namespace AlviRel.Agent.Interceptors
{
    internal class AspDotNetCoreRequestServicesContainerMiddlewareInterceptor : IInterceptor
    {
        public const string Name = "ASP.NET Core RequestServicesContainerMiddleWare Invoke";

        public static readonly RuntimeType InterceptedClass = new RuntimeType(
            "Microsoft.AspNetCore.Hosting.Internal.RequestServicesContainerMiddleware");

        private static readonly LazyLogger Log = new LazyLogger(
            "com.alvirel.tm.AspDotNetCoreRequestServicesContainerMiddlewareInterceptor");

        /// <summary>
        /// Per-thread, so requests on different threads do not see each other's state; non-null on
        /// entry means this Invoke runs inside another.
        /// </summary>
        [ThreadStatic] public static AspDotNetCoreEntryPointState EntryPointState;


        public object MethodBegin(MethodExecutionEnv env)
        {
            var rawHttpContext = env.ParameterValues[0];

            if (rawHttpContext == null)
            {
                Log.Debug("HttpContext is null");
                // A null state makes MethodEnd return early, so nothing is started or ended for
                // this call.
                return null;
            }

            // Code below is to handle nested requests.
            // RequestServicesContainerMiddleware simply calls _next.Invoke(context),
            // which means the next time it hits RequestServicesContainerMiddleware.Invoke method
            // means it's a nested request.
            if (EntryPointState != null)
                Log.Debug($"Nested RequestServicesContainerMiddleWare.Invoke(). Stacktrace: {Environment.StackTrace}");

            var startedTransaction = false;
            object state = null;
            // Only when RequestServices is already set does the transaction begin here; otherwise
            // StartedTransaction stays false and state stays null.
            if (AspDotNetCoreRequestReflectorHelper.RequestServicesAlreadyInitializedInHttpContext(rawHttpContext))
            {
                Log.Debug(
                    $"RequestServices object already initialized in HttpContext. Will start transaction right away.");
                state = DotNetAgent.InterceptorFactory.GetInterceptor("ASP.NET Core")
                    .MethodBegin(env);
                startedTransaction = true;
            }

            // Replaces any outer entry state on this thread, including in the nested case logged
            // above.
            EntryPointState = new AspDotNetCoreEntryPointState(startedTransaction, env, state);

            return EntryPointState;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            try
            {
                if (state == null)
                    return;

                var instrumentation =
                    DotNetAgent.InterceptorFactory.GetInterceptor("ASP.NET Core");

                var entryPointState = state as AspDotNetCoreEntryPointState;
                // When no transaction was started here, the delegate's MethodEnd is skipped, so it
                // only ever receives state from its own MethodBegin.
                if (!entryPointState.StartedTransaction)
                {
                    Log.Debug(
                        "Transaction was never started by this interceptor or AspDotNetCoreHttpContextSetFeatureInterceptor.");
                    return;
                }

                instrumentation.MethodEnd(entryPointState.AspDotNetCoreInterceptorState, env);
            }
            finally
            {
                // Runs on every path, including both early returns, so the field never carries
                // into later work on this thread.
                EntryPointState = null;
            }
        }

        public string getName()
        {
            return Name;
        }
    }
}
