/*
 * Runs the interceptor chain around an instrumented method. MethodBegin calls each named
 * interceptor's begin hook in order and pushes an InterceptorState onto env's stack. MethodEnd
 * pops them in reverse, calling each end hook and then releasing the interceptor. Both calls share
 * env: the disabled flag that MethodBegin records also makes MethodEnd return at once, and
 * MethodEnd unwinds whatever is on env's stack.
 */
namespace AlviRel.Agent
{
    using AlviRel.Agent.Interceptors;
    using Controller_api;
    using Controller_api.OpenTelemetry;
    using Log;
    using System;
    using AlviRel.Agent.Services.Safety;
    using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
    using com.alvirel.ee.agent.appagent.kernel;

    internal class InterceptorManager
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.InterceptorManager");

        public static void MethodBegin(MethodExecutionEnv env)
        {
            // The flag is stored on env so that MethodEnd skips as well. The other early returns
            // below push nothing, so MethodEnd finds an empty stack.
            env.IsInterceptionDisabled = BaseMethodInterceptorDelegatorBoot.isDisabled();

            if (env.IsInterceptionDisabled == true)
            {
                return;
            }

            if (SuppressInstrumentationScope.IsSuppressed)
            {
                Log.Debug($"OpenTelemetry suppressed interception of {env.DescriptionOf()}.");
                return;
            }

            if (env.InterceptorNames == null || env.InterceptorNames.Length == 0)
            {
                return;
            }

            // Only ids from 1 to 4999 are checked with BreakTracker; for example, an id of 0 or
            // 5000 is never skipped here.
            if (env.TransformationId > 0 && env.TransformationId < 5000 && BreakTracker.isDisabled(env.TransformationId))
            {
                return;
            }

            TransformationTracker.CurrentTransformationId = env.TransformationId;

            // The loop starts from env.CurrentInterceptorIndex, not from 0, and leaves the index
            // equal to the list length.
            for (; env.CurrentInterceptorIndex < env.InterceptorNames.Length; env.CurrentInterceptorIndex++)
            {
                string interceptorName = env.CurrentInterceptorName;
                var previous = MethodExecutionEnv.Current;
                // Current points at env only while GetInterceptor runs, then goes back to the
                // previous value, so an outer method's env is current again after the lookup.
                MethodExecutionEnv.Current = env;
                var interceptor = DotNetAgent.InterceptorFactory.GetInterceptor(interceptorName);
                MethodExecutionEnv.Current = previous;
                // A null interceptor is never pushed, so it gets no MethodEnd and no Release.
                if (interceptor == null)
                {
                    continue;
                }

                object state = null;
                try
                {
                    Log.Trace($"Entering interceptor MethodBegin: {interceptorName} for method: {env.Signature}");
                    state = interceptor.MethodBegin(env);
                }
                catch (Exception e) when (!(e is TerminateMethodExecutionException))
                {
                    Log.Warn(e, $"Error while running {interceptorName} MethodBegin");
                }

                env.InterceptorStates.Push(new InterceptorState(interceptor, state, env.CurrentInterceptorIndex));
            }
        }

        public static void MethodEnd(MethodExecutionEnv env)
        {   
            if (env.IsInterceptionDisabled == true)
            {
                return;
            }

            TransformationTracker.CurrentTransformationId = env.TransformationId;

            // The last interceptor begun ends first; for example, A then B at begin gives B then A
            // here.
            while (env.InterceptorStates.Count > 0)
            {
                var interceptorState = env.InterceptorStates.Pop();
                var interceptor = interceptorState.Interceptor;
                try
                {
                    // The index is restored so that CurrentInterceptorName in the logs names this
                    // interceptor.
                    env.CurrentInterceptorIndex = interceptorState.InterceptorIndex;
                    Log.Trace($"Entering interceptor MethodEnd: {env.CurrentInterceptorName} for method: {env.Signature}");
                    interceptor.MethodEnd(interceptorState.State, env);
                }
                catch (Exception e)
                {
                    Log.Warn(e, $"Error while running {env.CurrentInterceptorName} MethodEnd");
                }
                finally
                {
                    // Release runs even when MethodEnd threw, and its own failure is logged so
                    // that the remaining interceptors still unwind.
                    try
                    {
                        DotNetAgent.InterceptorFactory.Release(interceptor);
                    }
                    catch (Exception e)
                    {
                        Log.Warn(e, $"Error while running {env.CurrentInterceptorName} Release");
                    }
                }
            }
        }
    }
}
