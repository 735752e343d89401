using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
    /// <summary>
    /// Strategy for identifying faulty malfunctioning interceptors. A more passive equivalent of
    /// <seealso cref="NeutralizerStrategy"/>.
    /// </summary>
    public interface InterceptorStatusMediatorStrategy : IBTDataLifecycleListener
    {
        /// <summary>
        /// Safely report the status of the success or failure for the given class and method, alongside the associated transformation ID.
        /// </summary>
        /// <param name="success"> Whether or not the method execution or interceptor code was successful or not </param>
        /// <param name="className"> The class the interceptor/transformation pertains to </param>
        /// <param name="methodName"> The method the interceptor/transformation pertains to </param>
        /// <param name="transformationId"> The transformation/interceptor identifify </param>
        /// <param name="clazz"> The {@link Class} object of the class the interceptor is being woven into </param>
        void safeReportStatus(bool success, string className, string methodName, int transformationId, Type clazz);

        /// <summary>
        /// Overload that takes the class, method and transformation details from a method execution
        /// environment.
        /// </summary>
        void safeReportStatus(bool success, MethodExecutionEnvironment env);
    }
}
