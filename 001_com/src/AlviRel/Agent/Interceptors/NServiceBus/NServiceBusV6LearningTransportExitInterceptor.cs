/*
 * Tracks sends over the NServiceBus version 6 learning transport as asynchronous backend exit
 * calls. All begin and end handling is inherited. The class supplies only its own name, its
 * registry ID and a shared NServiceBusV6LearningTransportBackendDetector. Unlike the general
 * version 6 exit interceptor, it applies no single-message check.
 */
using System;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.NServiceBus.BackendDetectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors.NServiceBus
{
    internal sealed class NServiceBusV6LearningTransportExitInterceptor : CommonAsyncBackendDetectionInterceptor
    {
        /// <summary>
        /// Shared by all instances and given to each of the base constructor's three detector
        /// parameters.
        /// </summary>
        private static readonly NServiceBusV6LearningTransportBackendDetector BackendDetector = new NServiceBusV6LearningTransportBackendDetector();

        public NServiceBusV6LearningTransportExitInterceptor() : base(BackendDetector, BackendDetector, BackendDetector)
        {
        }

        public override string getName()
        {
            return "NServiceBus v6 LearningTransport Exit";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.NServiceBusV6LearningTransportExit);
        }

        public override bool identifyBackend(
            CurrentExitCall currentExitCall,
            object invokedObject,
            string className,
            string methodName,
            object[] paramValues,
            Exception thrownException,
            object returnValue,
            IRequestDataStore exitCallTracker)
        {
            // Marks the exit call as not to be resolved, then defers to the base detection.
            currentExitCall.setDoNotResolve(true);
            return base.identifyBackend(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallTracker);
        }
    }
}
