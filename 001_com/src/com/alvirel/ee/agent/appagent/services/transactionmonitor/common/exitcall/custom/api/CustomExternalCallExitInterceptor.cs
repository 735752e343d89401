/*
 * Lets application code report a custom outbound call, bracketed by beginExternalCall and
 * endExternalCall, as a tracked exit call. A CustomExternalCallMarker is used throughout: it is
 * the invoked object, it carries the correlation header, and it supplies the transaction state,
 * exit point type and snapshot detail. The base interceptor drives the hooks overridden here. The
 * backend is resolved and the correlation header produced when the call begins, and the header is
 * then written onto the marker. endExternalCall must be given the same marker so that the tracked
 * call can be closed with its stored transaction state.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.custom.api
{
	/// <summary>
	/// This class handles the 'invoke' call of CustomExternalCall class.
	/// 
	/// </summary>
	public class CustomExternalCallExitInterceptor : AFastTransactionExitPointInterceptor
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CustomExternalCallExitInterceptor");
		private const string NAME = "com.alvirel.CustomExternalCallExitInterceptor";
		private const string DESCRIPTION = "exit.custom.external.Call";

		/// <summary>
		/// Empty argument array shared by the begin and end tracking calls, because the tracked
		/// "invoke" takes no arguments.
		/// </summary>
		private static readonly object[] paramValues = new object[0];

		private ApiTransactionDelegate apiTransactionDelegate;
		private CustomExternalCallDelegate externalCallDelegate;

		/// <summary>
		/// Built once in the constructor from both delegates; getBackendResolver hands back this
		/// one instance for every call.
		/// </summary>
		protected internal CustomExternalCallHostResolver backendResolver;

		public CustomExternalCallExitInterceptor(ApiTransactionDelegate apiTransactionDelegate, CustomExternalCallDelegate externalCallDelegate)
		{
			this.apiTransactionDelegate = apiTransactionDelegate;
			this.externalCallDelegate = externalCallDelegate;
			this.backendResolver = new CustomExternalCallHostResolver(apiTransactionDelegate, externalCallDelegate);
		}

		public virtual object beginExternalCall(CustomExternalCallMarker externalCallMarker)
		{
			// The marker is passed as the invoked object, so later hooks such as getHeaderCarrier
			// and addBackendCallDetailsForSnapshot can cast it back; -1 is passed as the
			// transformation id.
			return base.onMethodBeginTracked(externalCallMarker, "ExternalCall", "invoke", paramValues, -1);
		}

		public virtual void endExternalCall(CustomExternalCallMarker externalCallMarker, bool error, string errorDetail)
		{
			System.Exception t = null;
			if (error)
			{
				// The error flag becomes an exception with no stack trace that carries
				// errorDetail; when the flag is false, t stays null and the call ends without an
				// exception.
				t = new NoStackTraceThrowable(errorDetail);
			}

			// A null marker is tolerated here, and the call is ended with a null transaction
			// state.
			object txnState = externalCallMarker == null ? null : externalCallMarker.getTransactionState();

			onMethodEndTracked(txnState, externalCallMarker, "ExternalCall", "invoke", paramValues, t, null, -1);

		}

		protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			return new CurrentExitCall(aFastTransactionExitPointInterceptor);
		}

		protected internal override bool isMetricsReporter()
		{
			return true;
		}

		/// <summary>
		/// True asks the base class to resolve the backend when the call begins, not when it ends.
		/// </summary>
		protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
		{
			return true;
		}

		protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
		{
			return backendResolver;
		}

		protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
		{
			// Correlation is done only at begin time, with isTransactionCorrelationOnMethodEnd
			// returning false, so the header is on the marker while the call is still open.
			return true;
		}

		protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
		{
			return false;
		}

		protected internal override object getHeaderCarrier(object invokedObject, object[] arguments, object returnValue)
		{
			// The marker itself is the header carrier; a null marker is logged and returned as is.
			CustomExternalCallMarker marker = (CustomExternalCallMarker)invokedObject;
			if (marker == null)
			{
				logger.Debug("invoked object is null, so won't propagate the transaction context");
			}
			return marker;
		}

		protected internal override string produceCorrelationHeader(ICurrentTransactionContext context, object carrier)
		{
			if (context == null)
			{
				// Without a current transaction context, a header that turns correlation off is
				// returned instead.
				return TransactionCorrelator.getDisablingCorrelationHeader();
			}

			// The call is reported as asynchronous exactly when the marker says it is not
			// synchronous.
			bool isAsyncCall = !((CustomExternalCallMarker) carrier).isSynchronous();

			return TransactionCorrelator.getCorrelationHeader(context, getExitPointType(), getExitPointName(), context.getCurrentExitCall().getComponentID(), context.getCorrelatedExitCallCounter(), isAsyncCall, false, context.getCurrentExitCall().getExitComponent(), false, CorrelationEntryHeaderType.STRING, TransactionMonitoringService.getTransactionMonitor().getConfigChannel());
		}

		protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
		{
			// only needs to set the 'RalbevelHeader' to the CustomExternalCallMarker
			if (!"ralbevelheader".Equals(headerName))
			{
				// The name check is an exact, case-sensitive comparison, so any other header name
				// leaves the marker unchanged.
				return;
			}
			((CustomExternalCallMarker) carrier).setTransactionHeader(headerValue);
		}

		protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
		{
			// invokedObject will be the marker to get it to obtain the 'backendCallDetail'
			CustomExternalCallMarker marker = (CustomExternalCallMarker) invokedObject;

			if (marker != null)
			{
				// The snapshot detail is the marker's invoked service display name; with a null
				// marker the detail is left unset.
				exitCallDetail.setDetailString(marker.getInvokedServiceDisplayName());
			}
		}

		protected internal override TransactionExitPointType? getExitPointType()
		{
			// The API delegate's current marker is tried first, then the external call delegate's;
			// if both are null the type falls back to CUSTOM.
			CustomExternalCallMarker eCallMarker = apiTransactionDelegate.getCurrentExternalCallMarker();
			if (eCallMarker == null)
			{
				eCallMarker = externalCallDelegate.getCurrentExternalCallMarker();
			}
			return eCallMarker == null ? TransactionExitPointType.CUSTOM : eCallMarker.getExitPointType();
		}

		public override string getName()
		{
			return NAME;
		}

		public override string getDescription()
		{
			return DESCRIPTION;
		}

		public override int getInterceptorId()
		{
			return 0;
		}
	}

}
