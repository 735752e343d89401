/*
 * Tracks outgoing NServiceBus version 6 dispatches as asynchronous backend exit calls, with
 * detection delegated to a shared NServiceBusV6BackendDetector. MethodBegin first unwraps the
 * first parameter as transport operations and continues to the base logic only when exactly one
 * outgoing operation is present; otherwise it returns null. MethodEnd treats a null state as an
 * untracked call and skips the base end logic, so begin and end handling stay paired.
 */
using System;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.NServiceBus.BackendDetectors;
using AlviRel.Agent.Interceptors.NServiceBus.Reflectors;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors.NServiceBus
{
    internal sealed class NServiceBusV6ExitInterceptor : CommonAsyncBackendDetectionInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.NServiceBusV6ExitInterceptor");
        /// <summary>
        /// One static detector serves every instance and is passed to all three detector parameters
        /// of the base constructor.
        /// </summary>
        private static readonly NServiceBusV6BackendDetector BackendDetector = new NServiceBusV6BackendDetector();
        private static readonly ReflectorActivator<object, ITransportOperations> TransportOperationsActivator = new ReflectorActivator<object, ITransportOperations>(ReflectorType.Default);

        public NServiceBusV6ExitInterceptor() : base(BackendDetector, BackendDetector, BackendDetector)
        {
        }

        public override string getName()
        {
            return "NServiceBus v6 Exit";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.NServiceBusV6Exit);
        }

        public override object MethodBegin(MethodExecutionEnv env)
        {
            var transportOperations = TransportOperationsActivator.New(env.ParameterValues[0]).Wrapper.OutgoingTransportOperations();
            int count = transportOperations.Length;
            // For example, a batch of three operations gives a count of 3, logs at debug level and
            // returns null, so no exit call is recorded for that dispatch.
            if (count != 1)
            {
                Log.Debug($"Only one message dispatch at a time is supported. Observed message count: {count}");
                return null;
            }

            return base.MethodBegin(env);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (state == null)
            {
                return;
            }

            base.MethodEnd(state, env);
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
            // The exit call is flagged not to be resolved before the base detection runs.
            currentExitCall.setDoNotResolve(true);
            return base.identifyBackend(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallTracker);
        }
    }
}
