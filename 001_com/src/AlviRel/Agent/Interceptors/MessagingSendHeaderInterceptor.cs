/*
 * Adds the current transaction's correlation header to an MSMQ message. It does so only while a
 * send tracked by MessagingSendInterceptor on the same thread has asked for propagation, and only
 * when that send was not already correlated upstream. All the work happens on method begin, and
 * method end does nothing. Failures are caught and logged, so the intercepted message call still
 * goes ahead.
 */
using System;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    class MessagingSendHeaderInterceptor : IInterceptor
    {
        public const string Name = "Messaging exit send addheader";

        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.MessagingSendHeaderInterceptor");

        /// <summary>
        /// This flag is shared by all threads. The first failure is logged as a warning, and every
        /// later one only at debug level.
        /// </summary>
        private static bool _unexpectedErrorAddingCorrelationHeader = false;

        public string getName() { return MessagingSendHeaderInterceptor.Name; }

        public string getDescription() { return "Messaging exit send addheader Interceptor"; }

        public string TransactionName { get; set; }

        public bool IsExit => true;
        
        public object MethodBegin(MethodExecutionEnv env)
        {
            // All three conditions must hold. The type check also ensures that the cast in
            // propagateTransactionContext yields a non-null message.
            if (!MessagingSendInterceptor.IsCorrelatedUpstream && MessagingSendInterceptor.IsShouldPropagateCorrelation() && env.This is System.Messaging.Message)
            {
                try
                {
                    var currentTransactionContext = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
                    
                    // propagateTransactionContext reads only the invoked object and the context.
                    // The class name, exception and return value passed here are not used.
                    propagateTransactionContext(env.This, string.Empty, env.MethodName, env.ParameterValues, null, null, currentTransactionContext, env.TransformationId);
                }
                catch (Exception e)
                {
                    Log.Log(_unexpectedErrorAddingCorrelationHeader ? AlviRel.Log.LogLevel.Debug : AlviRel.Log.LogLevel.Warn,
                        e, "Could not add correlation header to MSMQ message: ");
                    _unexpectedErrorAddingCorrelationHeader = true;
                }
            }
            // No state is returned, since MethodEnd has nothing to finish.
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
        }

        protected internal virtual void propagateTransactionContext(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context, int transformationId)
        {
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelatorInstance txCorrelator = TransactionMonitoringService.getTransactionMonitor().getTxCorrelator();
            // The transaction correlator produces the header string for the given context, and
            // MsmqReflector writes it onto the message.
            Reflectors.MsmqReflector.AddCorrelationHeader(invokedObject as System.Messaging.Message, txCorrelator.getCorrelationHeader(context));
        }
    }
}
