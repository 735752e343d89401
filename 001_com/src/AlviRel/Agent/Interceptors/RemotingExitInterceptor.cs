/*
 * An exit-point interceptor for outgoing .NET Remoting calls, recorded as `DOTNETRemoting` exit
 * calls. A per-thread `RemotingResolver` built from the call parameters serves as the backend
 * resolver, the source of the snapshot URI and the correlation header carrier. `MethodEnd` clears
 * it. Correlation runs only at begin: `getHeaderCarrier` returns the resolver itself, and
 * `setHeaderOnCarrier` hands it the header value. With no current transaction context, a disabling
 * correlation header is produced instead of a regular one.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Log;
using AlviRel.Agent.Interceptors.BackendResolvers;

namespace AlviRel.Agent.Interceptors
{
    internal class RemotingExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "Remoting exit";

        /// <summary>
        /// Per-call resolver that is built lazily and cleared in MethodEnd; each thread keeps its
        /// own.
        /// </summary>
        [ThreadStatic]
        private static RemotingResolver _resolver;
        
        /// <summary>
        /// The exit call is bound only to this interceptor. The other arguments are not used.
        /// </summary>
        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.RemotingExitInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Remoting exit Interceptor";
        }

        /// <summary>
        /// Marks this as an exit interceptor. The remoting entry interceptors return false here.
        /// </summary>
        public bool IsExit { get { return true;  }  }

        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("Remoting exit transaction started");
            // The parameters are adapted by `ConvertParameters`, and -1 is passed in place of the
            // environment's transformation id.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("Remoting exit transaction ended");
			onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
            // Reset after end processing, so the next call on this thread builds its resolver from
            // its own parameters.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        /// <summary>
        /// Returning true has the remote host resolved when the call begins.
        /// </summary>
        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal RemotingResolver GetResolver(object[] paramValues)
        {
            // Only the first call on a thread builds the resolver. Until `MethodEnd` clears it,
            // later calls reuse it whatever parameters they pass.
            return _resolver ?? (_resolver = new RemotingResolver( paramValues));
        }
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(paramValues);
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        /// <summary>
        /// Correlation happens only at begin, so the header is in place while the remote call is
        /// starting.
        /// </summary>
        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            // The carrier is the resolver itself, not one of the parameters, so the type check in
            // `setHeaderOnCarrier` matches it and it can store the header.
            return GetResolver(paramValues);
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // With no transaction context there is nothing to correlate with, so the disabling
            // header from `TransactionCorrelator` is sent.
            if (context == null)
            {
                return TransactionCorrelator.getDisablingCorrelationHeader();
            }
            // The header is built from both the context and its current exit call.
            return TransactionCorrelator.getCorrelationHeader(context, context.getCurrentExitCall());
        }

        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            // A carrier of any other type is ignored without a log line. `headerName` is not used,
            // and only the value reaches the resolver.
            if (carrier is RemotingResolver remotingResolver)
            {
                remotingResolver.SetCorrelationHeader(headerValue);
            }
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail string is the URI the resolver reports for this call.
            exitCallDetail.setDetailString(GetResolver(paramValues).GetURI());
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETRemoting;
        }
        
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.rmi.RemotingExitInterceptor");
    }
}
