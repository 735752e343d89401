/*
 * Adapts the ETE latency demarcator to this agent's interceptor interface by unpacking the method
 * execution environment into the tracked begin and end calls. Parameters are converted with
 * MethodExecutionEnvironmentUtils, the exception is passed only when it is an Exception, and -1
 * goes as the last argument on both sides.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class DotNetETELatencyDemarcatorInterceptor : ETELatencyDemarcatorInterceptor, IInterceptor
    {

        public const string Name = "ETE Demarcator";

        public object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        }
    }
}
