/*
 * Adds outgoing correlation for a custom activity producer on the exit-point interceptor base. It
 * opts out of the other exit work: it builds no exit call, reports no metrics, has no backend
 * resolver or header carrier, and adds no snapshot details. Whether to correlate at method begin
 * or at method end is answered from the activity context for the transformation, and the two
 * answers are always opposite. propagateTransactionContext then passes the transaction context and
 * the call data to CustomActivityUtil to set up the outgoing correlation info.
 */
using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Log;
using dagger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{

	public class ActivityProducerOutgoingCorrelationInterceptor : AFastTransactionExitPointInterceptor
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.correlation.customactivity.ProducerOutgoingCorrelationInterceptor");
		public const string NAME = "com.alvirel.ActivityProducerOutgoingCorrelationInterceptor";
		public const string DESC = "activity.producer.OutgoingCorrelationInterceptor";

		private readonly dagger.Lazy<TransactionMonitoringService> transactionMonitoringService;

		public ActivityProducerOutgoingCorrelationInterceptor(dagger.Lazy<TransactionMonitoringService> transactionMonitoringService)
		{
			this.transactionMonitoringService = transactionMonitoringService;
		}


		/// <summary>
		/// No exit call object is built here.
		/// </summary>
		protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			return null;
		}

		public override int getInterceptorId()
		{
			return FastInterceptorClassRegistryBoot.getActivityProducerOutgoingCorrelationInterceptorId();
		}

		public override string getName()
		{
			return NAME;
		}

		public override string getDescription()
		{
			return DESC;
		}

		protected internal override bool isMetricsReporter()
		{
			return false;
		}

		protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
		{
			return false;
		}

		protected internal override com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
		{
			return null;
		}

		/// <summary>
		/// Correlates at begin unless the activity context asks for method-end instrumentation, the
		/// same switch the multi-exit interceptor uses.
		/// </summary>
		protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
		{
			TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
			CustomActivityContext activityContext = CustomActivityUtil.getActivityContext(txMonitor, transformationId);
			return !activityContext.isApplyInstrumentationOnMethodEnd();
		}

		protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
		{
			// Defined as the negation, so exactly one of the two answers true for a given
			// transformation.
			return !isTransactionCorrelationOnMethodBegin(transformationId);
		}

		protected internal override object getHeaderCarrier(object invokedObject, object[] arguments, object returnValue)
		{
			return null;
		}

		/// <summary>
		/// Skips propagation when either the transaction context or the activity context is
		/// missing. Errors are logged rather than passed to the instrumented method.
		/// </summary>
		protected internal override void propagateTransactionContext(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ICurrentTransactionContext context, int transformationId)
		{
			try
			{
				TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
				CustomActivityContext activityContext = CustomActivityUtil.getActivityContext(txMonitor, transformationId);
				if (context != null && activityContext != null)
				{
					// The correlation point validator config and the context's current exit call
					// are passed along with the call data.
					CustomActivityUtil.setUpOutgoingCorrelationInfo(activityContext.getCorrelationPointValidatorConfig(), context, context.getCurrentExitCall(), invokedObject, className, methodName, paramValues, thrownException, returnValue, activityContext, logger);
				}
				else
				{
						if (logger.IsDebugEnabled)
							logger.Debug($"Transaction will not be propagated: ctx={context}, activityContext={activityContext}");
				}
			}
			catch (Exception e)
			{
					logger.Error(e, "Error propagating correlation header : ");
			}

		}

		protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall exitCallDetail)
		{
		}

		protected internal override TransactionExitPointType? getExitPointType()
		{
			return TransactionExitPointType.CUSTOM;
		}


	}

}
