/*
 * Starts the ASP.NET Core transaction for a request once its service providers feature is set on
 * the feature collection. The work happens only after the set call, in MethodEnd; MethodBegin does
 * nothing. It reads the per-request entry-point state kept by the request services container
 * middleware interceptor and hands the saved entry-point environment to the interceptor registered
 * as "ASP.NET Core". The StartedTransaction flag makes sure only the first qualifying set starts a
 * transaction.
 */
using System.Diagnostics;
using System.Diagnostics.Tracing;
using AlviRel.Agent;
using AlviRel.Agent.Instrumentors;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.services.bciengine;
using AlviRel.Agent.Services.TransactionMonitor.AspDotNetCore;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors
{
    internal class AspDotNetCoreHttpContextSetFeatureInterceptor : IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AspDotNetCoreHttpContextSetFeatureInterceptor");

        public const string Name = "ASP.NET Core HttpContext Set Feature";

        public static readonly RuntimeType InterceptedInterface = new RuntimeType(AspDotNetCoreInstrumentor.FeatureCollectionInstrumentedInterface);

        public object MethodBegin(MethodExecutionEnv env)
        {
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null value means this set call happened outside any request tracked by the
            // middleware interceptor.
            AspDotNetCoreEntryPointState entryPointState = AspDotNetCoreRequestServicesContainerMiddlewareInterceptor.EntryPointState;

            if (entryPointState == null || entryPointState.StartedTransaction) {
                if (entryPointState == null)
                {
                    Log.Debug($"Not inside the scope of a request [this of type {env.This?.GetType().FullName ?? "<null>"}");
                }
                else
                {
                    Log.Debug($"Transaction was already started.");
                }

                return;
            }

            // The first parameter is the feature object being stored in the collection.
            var value = env.ParameterValues[0];

            // Setting any other kind of feature leaves the transaction unstarted, so a later set
            // can still start it.
            if (value == null || !RuntimeTypes.AspNetCore.IServiceProvidersFeature.IsInstanceOfType(value))
            {
                if (value == null)
                {
                    Log.Debug($"Feature to set is null.");
                }
                else
                {
                    Log.Debug($"Feature to set does not implement Microsoft.AspNetCore.Http.Features.IServiceProvidersFeature interface. Its type is: {value.GetType()}");
                }

                return;
            }

            var interceptor = DotNetAgent.InterceptorFactory.GetInterceptor("ASP.NET Core");
            // Begin runs on the stored entry-point env instead of this call's env, and its state
            // is kept so the matching end can use it later.
            entryPointState.AspDotNetCoreInterceptorState = interceptor.MethodBegin(entryPointState.EntryPointMee);
            // Set only after a successful begin, so any later feature set returns early at the
            // check above.
            entryPointState.StartedTransaction = true;
        }

        public string getName() => Name;
    }
}
