/*
 * Wraps a BizTalk send call in a POCO entry-point transaction that begins and ends with the
 * intercepted method. The payload is the BizTalkPayload instance the context returns for that
 * type, initialised with the call's arguments. Transaction detection is on and uses a
 * BizTalkTransactionAcceptor. Snapshots label the class as "BizTalk Send - " followed by its name,
 * and that mapping is added once per class.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    internal class BizTalkSendInterceptor : ATransactionEntryPointInterceptor, IInterceptor
    {
        public const string Name = "BizTalk Send";
        private const string BizTalkDescription = "BizTalk Send - ";

        public object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Ends the transaction as soon as the method returns, passing on any exception and the
            // return value.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "BizTalk Send Interceptor";
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Gets the context's cached BizTalkPayload instance for this type, and init below
            // fills it with the current call's arguments.
            var payload = (Agent.Services.TransactionMonitor.BizTalk.BizTalkPayload)btContext.getCachedPayloadInstance(typeof(Agent.Services.TransactionMonitor.BizTalk.BizTalkPayload));
            payload.init(paramValues);
            return payload;
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.POCO;
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            // The mapping is added only once per class name; for example, className "A.B" is
            // registered as "BizTalk Send - A.B".
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
            {
                return;
            }
            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.POCO, $"{BizTalkDescription}{className}");
        }

        /// <summary>
        /// Turns detection on, which makes the acceptor below relevant.
        /// </summary>
        protected internal override bool isTransactionDetectionEnabled()
        {
            return true;
        }

        protected internal override ITransactionAcceptor getTransactionAcceptor()
        {
            // A new acceptor is created on every call, built around the current transaction
            // monitor.
            return new Agent.Services.TransactionMonitor.BizTalk.BizTalkTransactionAcceptor(
                                (ITransactionMonitor)TransactionMonitoringService.getTransactionMonitor());
        }
    }
}
