/*
 * Runs transaction continuation for a processing loop. At method end, if the thread has no current
 * transaction, it looks up correlation info. If that info is found and carries no DT-style origin
 * headers, it names the activity, adds the ADD id and begins a continuing transaction through the
 * shared entry-point interceptor. At the next method begin on that thread, a continuing
 * transaction still open is ended through the same interceptor, so a continued transaction spans
 * from one call's end to the next call's begin. Both callbacks skip excluded threads and calls
 * that fail the activity's instrumentation point validator.
 */
using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using AlviRel.Log;
using dagger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	public class ActivityProcessingLoopInterceptor : AFastTrackedMethodInterceptor
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.correlation.customactivity.ProcessingLoopInterceptor");
		private const string NAME = "com.alvirel.ActivityProcessingLoopInterceptor";
		private const string DESC = "activity.consumer.LoopProcessor";

		private readonly AsyncCorrelationADDRepository asyncCorrelationADDRepository;
		private readonly dagger.Lazy<TransactionMonitoringService> transactionMonitoringService;
		/// <summary>
		/// One instance serves every call, driven in reverse order: its begin is called from
		/// onMethodEndTracked and its end from onMethodBeginTracked.
		/// </summary>
		private readonly ActivityLoopEntryPointInterceptor entryPointInterceptor = new ActivityLoopEntryPointInterceptor();

		public ActivityProcessingLoopInterceptor(dagger.Lazy<TransactionMonitoringService> transactionMonitoringService, AsyncCorrelationADDRepository asyncCorrelationADDRepository)
		{
			this.asyncCorrelationADDRepository = asyncCorrelationADDRepository;
			this.transactionMonitoringService = transactionMonitoringService;
		}

		/// <summary>
		/// Ends the continuing transaction opened by an earlier onMethodEndTracked. It always
		/// returns null, so the state handed to onMethodEndTracked is null and is never read.
		/// </summary>
		public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			if (CustomActivityUtil.isExcludedThread())
			{
				return null;
			}

			TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
			CustomActivityContext activityContext = CustomActivityUtil.getActivityContext(txMonitor, transformationId);

			bool isDebugEnabled = logger.IsDebugEnabled;

			// Calls whose instance or arguments fail the configured validator are ignored, so no
			// continuing transaction is ended for them.
			if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject, className, methodName, paramValues))
			{
				if (isDebugEnabled)
				{
						logger.Debug("Instrumentation point validation failed");
				}
				return null;
			}
			var currentTransactionContext = txMonitor.getCurrentTransaction();
			//check if there is any continuing transaction context  - meaning that in the end point I am continuing a transaction.
			if (currentTransactionContext != null && currentTransactionContext.isContinuingTransaction())
			{
				if (isDebugEnabled)
				{
					logger.Debug($"Ending continuing transaction for context : {currentTransactionContext}");
				}
				// Passes no return value and no exception, together with a fixed ownership state
				// from ATransactionEntryPointInterceptor, to close the transaction the entry-point
				// interceptor began earlier.
				entryPointInterceptor.onMethodEndTracked(ATransactionEntryPointInterceptor.getContextOwnershipState(3), invokedObject, className, methodName, paramValues, null, null, transformationId);
			}
			return null;
		}

		/// <summary>
		/// Starts a continuation only when all of these hold: the thread has no current
		/// transaction, correlation info is found, the info lacks DT-style origin headers, and the
		/// activity name has a registered ADD id. If any of them fails, the thread is left
		/// untracked.
		/// </summary>
		public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
		{
			if (CustomActivityUtil.isExcludedThread())
			{
				return;
			}

			TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
			CustomActivityContext activityContext = CustomActivityUtil.getActivityContext(txMonitor, transformationId);

			bool isDebugEnabled = logger.IsDebugEnabled;

			if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject, className, methodName, paramValues))
			{
				if (isDebugEnabled)
				{
						logger.Debug("Instrumentation point validation failed");
				}
				return;
			}
			var currentTransactionContext = txMonitor.getCurrentTransaction();
			// if there is no continuing correlation, it implies this is a BT without an incoming correlation
			if (currentTransactionContext == null)
			{
				// The lookup may read the arguments, the return value and the thrown exception.
				// The unwrapped result is handled below either as a header string or as an
				// ITransactionContinuationInfo.
				object correlationInfo = CustomActivityUtil.unwrapTransactionIdentificationContext(CustomActivityUtil.findCorrelationInfo(activityContext, invokedObject, className, methodName, paramValues, thrownException, returnValue, txMonitor, logger));
				if (isDebugEnabled)
				{
						logger.Debug($"Found correlation info : {correlationInfo}");
				}
				if (correlationInfo != null)
				{ // only track if correlation header is found. No point tracking the method
					// Before we do continuation, make sure downstream TxDetection is disabled
					bool correlationHasDTStyleTxOriginHeaders = this.checkAndDisableDownstreamTxDetection(correlationInfo);
					// When origin headers are present, the call above has already disabled
					// downstream detection, and no continuation is started here.
					if (!correlationHasDTStyleTxOriginHeaders)
					{
						string name = CustomActivityUtil.getName(invokedObject, className, methodName, paramValues, activityContext.getNamingRules());
						if (isDebugEnabled)
						{
								logger.Debug($"Discovered name : {name}");
						}
						// A null id means no id is registered for this name, so this iteration is
						// not tracked.
						long? addId = asyncCorrelationADDRepository.getRegisteredIdOrQueueForRegistration(name);
						if (addId != null)
						{
							// if it is a BT correlation header string, try to add the auto-discovered ADD Id to it
							if (ReflectionUtility.getClassName(correlationInfo).Equals("java.lang.String"))
							{ // string correlation header, try to add ADD Id to it
								string correlationInfoString = (string) correlationInfo;
								// The returned string replaces the original, so the headers set up
								// below carry the ADD id.
								correlationInfoString = CustomActivityUtil.updateCorrelationInfoWithAddId(addId, correlationInfoString);
								// Correlation is set on the monitor before the entry-point begin
								// call, which then starts the continuing transaction.
								txMonitor.setUpCorrelationSelfCleanup(CorrelationHeaders.create(correlationInfoString));
								if (isDebugEnabled)
								{
									logger.Debug($"Beginning continuing transaction for correlation info : {correlationInfoString}");
								}
								entryPointInterceptor.onMethodBeginTracked(invokedObject, className, methodName, paramValues, transformationId);
							}
							else
							{
								// Any non-string info is cast to ITransactionContinuationInfo and
								// updated in place with the ADD id and this component's id string.
								ITransactionContinuationInfo txInfoCorrelationInfo = (ITransactionContinuationInfo) correlationInfo;
								// for Native correlation, setup ADD delimiters
								CustomActivityUtil.updateCorrelationInfoWithAddId(addId, txInfoCorrelationInfo, TransactionMonitoringService.getComponentIDString());
								txMonitor.setUpInProcessCorrelation(txInfoCorrelationInfo);
								if (isDebugEnabled)
								{
									logger.Debug($"Beginning continuing transaction for correlation info : {txInfoCorrelationInfo}");
								}
								entryPointInterceptor.onMethodBeginTracked(invokedObject, className, methodName, paramValues, transformationId);
							}
						}
						else
						{ // no add id for this name, do not track.
								if (isDebugEnabled)
								{
									logger.Debug("No addId found for name [" + name + "]. Will not track loop activity");
								}
						}
					}
				}
			}
		}

		/// <summary>
		/// Dispatches to the matching overload by runtime type. It returns true when the info
		/// carries DT-style origin headers, and in that case the caller starts no continuation.
		/// </summary>
		private bool checkAndDisableDownstreamTxDetection(object correlationInfo)
		{
			TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
			if (correlationInfo is string)
			{
				return CustomActivityUtil.checkAndDisableDownStreamTxDetection((string) correlationInfo, txMonitor, logger);
			}
			else
			{
				return CustomActivityUtil.checkAndDisableDownStreamTxDetection((ITransactionContinuationInfo) correlationInfo, logger, txMonitor);
			}
		}

		public override int getInterceptorId()
		{
			return FastInterceptorClassRegistryBoot.getActivityProcessingLoopInterceptorId();
		}

		public override string getName()
		{
			return NAME;
		}

		public override string getDescription()
		{
			return DESC;
		}

		/// <summary>
		/// Required, because the continuation begins in onMethodEndTracked.
		/// </summary>
		public override bool shouldCallOnMethodEnd()
		{
			return true;
		}

		/// <summary>
		/// The parameters feed validation, naming and the correlation lookup.
		/// </summary>
		public override bool shouldPassParamsToOnMethodBegin()
		{
			return true;
		}
		/// <summary>
		/// The return value is passed to findCorrelationInfo.
		/// </summary>
		public override bool shouldPassReturnValueToOnMethodEnd()
		{
			return true;
		}
	}

}
