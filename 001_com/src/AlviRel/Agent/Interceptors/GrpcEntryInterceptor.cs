/*
 * Instruments the server-side entry of a gRPC call and turns it into a monitored transaction
 * through the shared web-service entry-point base class. MethodBegin starts the transaction only
 * when gRPC monitoring is enabled. MethodEnd does not end it directly; it registers the begin
 * state with the task-end helper, and the transaction is closed later in EndTransaction. While the
 * transaction starts, the correlation and trace-context overrides read incoming headers through
 * the injected correlation getter. They do this only when no transaction is already current.
 */
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.grpc.entry;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;

namespace AlviRel.Agent.Interceptors
{
    // ReSharper disable once InconsistentNaming
    internal class GrpcEntryInterceptor : AWebserviceEntryPointInterceptor, IInterceptor, ITaskEndInterceptor
    {
        /// <summary>
        /// LoggerName is a const and is substituted at compile time, so this static can use it even
        /// though it is declared after it.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger(LoggerName);
        private const string LoggerName = "com.alvirel.tm.grpc.GrpcEntryInterceptor";

        /// <summary>
        /// One acceptor is shared by every instance and built on the first getTransactionAcceptor
        /// call. The injector must already be able to supply the transaction monitor service at
        /// that point.
        /// </summary>
        private static readonly Lazy<ITransactionAcceptor> TransactionAcceptor = new Lazy<ITransactionAcceptor>(() => new GrpcTransactionAcceptor(LifeCycleManager.getInjector().getTransactionMonitorService()));

        private readonly string _name;
        private readonly ISOAPPayloadGenerator _payloadGenerator;
        private readonly ICorrelationGetter _correlationGetter;

        /// <summary>
        /// The name feeds getName and getDescription. The payload generator and correlation getter
        /// are used as given, with no null checks.
        /// </summary>
        internal GrpcEntryInterceptor(string name, ISOAPPayloadGenerator payloadGenerator, ICorrelationGetter correlationGetter)
        {
            _name = name;
            _payloadGenerator = payloadGenerator;
            _correlationGetter = correlationGetter;
        }

        public override string getLoggerName()
        {
            return LoggerName;
        }

        public override string getName()
        {
            return _name;
        }

        public override string getDescription()
        {
            return _name + " Interceptor";
        }

        public override int getInterceptorId()
        {
            // This interceptor reports -1 instead of a registered fast-interceptor id.
            return -1;
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET_WEB_SERVICE;
        }

        protected internal override bool isCorrelationEnabled()
        {
            return true;
        }

        protected internal override ISOAPPayloadGenerator getSOAPPayloadReflector()
        {
            return _payloadGenerator;
        }

        protected internal override ITransactionAcceptor getTransactionAcceptor()
        {
            return TransactionAcceptor.Value;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Returning null when disabled matters: MethodEnd treats a null state as "nothing
            // started" and skips task-end registration.
            if (!Grpc.GrpcConfiguration.Enabled)
            {
                return null;
            }

            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (state == null)
            {
                return;
            }

            // The begin state and env are handed over so that EndTransaction, which also receives
            // the awaited IAsyncResult, can finish the transaction later.
            NoDependency.Task.TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // All end data comes from the env captured at MethodEnd. The exception is a direct
            // cast, so a non-Exception value here would throw.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        protected internal override void readCorrelationHeader(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues)
        {
            // An existing transaction on this context keeps its own correlation, and an incoming
            // header must not replace it.
            if (btContext.getCurrentTransaction() != null)
            {
                return;
            }

            string correlationHeader = null;
            try
            {
                // The method context wraps the invoked object and its arguments so the getter can
                // locate the call's request headers.
                var methodContext = new Common.MethodContext(invokedObject, paramValues);
                correlationHeader = _correlationGetter.GetCorrelationHeader(methodContext, "ralbevelheader");

                // A null and an empty header are both treated as absent: nothing is set up and the
                // entry continues uncorrelated.
                if (string.IsNullOrEmpty(correlationHeader))
                {
                    Log.Debug("Could not retrieve correlation header: ralbevelheader");
                    return;
                }

                // The raw header is parsed into correlation headers and installed with
                // self-cleanup on the transaction monitor.
                txMonitor.setUpCorrelationSelfCleanup(CorrelationHeaders.create(correlationHeader));
            }
            catch (Exception e)
            {
                Log.Debug(e, "Unable to get correlation header");
            }
        }

        protected internal override void readTraceContextHeader(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues)
        {
            // This uses the same guard as the correlation header: an already current transaction
            // keeps its trace context.
            if (btContext.getCurrentTransaction() != null)
            {
                return;
            }

            try
            {
                var methodContext = new Common.MethodContext(invokedObject, paramValues);
                string traceContextHeader = _correlationGetter.GetCorrelationHeader(methodContext, "traceparent");

                // traceparent is required. Without it, tracestate is never read.
                if (string.IsNullOrEmpty(traceContextHeader))
                {
                    Log.Debug("Could not retrieve trace context header: traceparent");
                    return;
                }

                // tracestate is optional and is passed through even when null or empty.
                string traceStateHeader = _correlationGetter.GetCorrelationHeader(methodContext, "tracestate");

                txMonitor.setUpTraceContext(traceContextHeader, traceStateHeader);
            }
            catch (Exception e)
            {
                Log.Debug(e, "Unable to get trace context headers");
            }
        }
    }
}
