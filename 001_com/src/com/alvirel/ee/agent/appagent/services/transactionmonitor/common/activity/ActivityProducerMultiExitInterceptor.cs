/*
 * Turns one instrumented call that carries a batch of payloads into one exit call per payload. The
 * activity context decides whether the work runs at method begin or at method end, and it never
 * runs in both. Any exception is logged rather than passed back to the instrumented code.
 * handleInterceptorCall finds the collection or array of payloads and extracts each payload.
 * createExit then opens an external call named by getDisplayName, decorates the payload with the
 * call's handle if the correlation point validator passes, and closes the call straight away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.agent.util.reflect;
using AlviRel.Log;
using dagger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	public class ActivityProducerMultiExitInterceptor : AFastTrackedMethodInterceptor
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.correlation.customactivity.ProducerMultiExitInterceptor");
		public const string NAME = "com.alvirel.ActivityProducerMultiExitInterceptor";
		public const string DESC = "activity.producer.MultiExitInterceptor";

		private readonly dagger.Lazy<TransactionMonitoringService> transactionMonitoringService;


		public ActivityProducerMultiExitInterceptor(dagger.Lazy<TransactionMonitoringService> transactionMonitoringService)
		{
			this.transactionMonitoringService = transactionMonitoringService;
		}


		/// <summary>
		/// Always returns null, so no state is carried over to onMethodEndTracked.
		/// </summary>
		public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			try
			{
				if (CustomActivityUtil.isExcludedThread())
				{
					return null;
				}
				TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
				CustomActivityContext activityContext = CustomActivityUtil.getActivityContext(txMonitor, transformationId);
				if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject, className, methodName, paramValues))
				{
					return null;
				}
				// Handles the batch here only when method-end processing is off. The return value
				// and exception are not known yet, so null is passed for both.
				if (!activityContext.isApplyInstrumentationOnMethodEnd())
				{
					handleInterceptorCall(invokedObject, className, methodName, paramValues, null, null, transformationId, activityContext);
				}
			}
			catch (Exception e)
			{
					// Errors are logged and swallowed, so a failure while building exit calls does
					// not reach the instrumented method.
					logger.Error(e, "Error creating multiple exit calls => ");
			}
			return null;
		}

		public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
		{
			try
			{
				if (CustomActivityUtil.isExcludedThread())
				{
					return;
				}


				TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
				CustomActivityContext activityContext = CustomActivityUtil.getActivityContext(txMonitor, transformationId);
				if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject, className, methodName, paramValues))
				{
					return;
				}
				// This is the complement of the check in onMethodBeginTracked, so each call is
				// handled exactly once, here with the real return value and exception.
				if (activityContext.isApplyInstrumentationOnMethodEnd())
				{
					handleInterceptorCall(invokedObject, className, methodName, paramValues, returnValue, thrownException, transformationId, activityContext);
				}
			}
			catch (Exception e)
			{
					logger.Error(e, "Error creating multiple exit calls => ");
			}
		}

		public override int getInterceptorId()
		{
			return FastInterceptorClassRegistryBoot.getActivityProducerMultiExitInterceptorId();
		}

		public override string getName()
		{
			return NAME;
		}

		public override string getDescription()
		{
			return DESC;
		}

		public override bool shouldPassParamsToOnMethodBegin()
		{
			return true;
		}

		/// <summary>
		/// Needed for the method-end mode of handleInterceptorCall.
		/// </summary>
		public override bool shouldCallOnMethodEnd()
		{
			return true;
		}

		public override bool shouldPassReturnValueToOnMethodEnd()
		{
			return true;
		}

		/// <summary>
		/// Does nothing unless a transaction is active and no exit call is already in progress. It
		/// returns true for a collection or an array even if no element yields a payload, and false
		/// otherwise. Both callers ignore the result.
		/// </summary>
		private bool handleInterceptorCall(object invokedObject, string className, string methodName, object[] paramValues, object returnValue, Exception thrownException, int transformationId, CustomActivityContext activityContext)
		{
			TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
			var currentTransaction = txMonitor.getCurrentTransaction();
			if (currentTransaction != null && txMonitor.getCurrentExitCall() == null)
			{
				// The pointer config selects the container of payloads from the call data. A
				// non-null object that is neither a collection nor an array creates no exit.
				object payloadObj = InstrumentationPointUtil.extractObjectForMethod(invokedObject, className, methodName, paramValues, returnValue, activityContext.getPointerToPayloadCollection());
				if (payloadObj != null)
				{
					if (payloadObj is ICollection)
					{
						ICollection payloadCollection = (ICollection) payloadObj;
						foreach (object element in payloadCollection)
						{
							// Each element is resolved again through the payload pointer config,
							// and elements that resolve to null are skipped.
							object payload = InstrumentationPointUtil.extractObjectForMethod(element, className, methodName, paramValues, returnValue, activityContext.getPayloadPointerConfig());
							if (payload != null)
							{
								createExit(payload, activityContext, currentTransaction, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
							}
						}
						return true;
					}
					else if (ReflectionUtilityCommon.isArray(payloadObj.GetType()))
					{
						if (logger.IsDebugEnabled)
						{
							logger.Debug($"payload is an array{ReflectionUtility.getClassName(payloadObj)}");
						}
						object[] payloadObjArr = (object[]) payloadObj;
						foreach (object element in payloadObjArr)
						{
							object payload = InstrumentationPointUtil.extractObjectForMethod(element, className, methodName, paramValues, returnValue, activityContext.getPayloadPointerConfig());
							if (payload != null)
							{
								createExit(payload, activityContext, currentTransaction, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
							}
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Opens an external call before decorating, so the handle exists when it is written into
		/// the payload.
		/// </summary>
		private void createExit(object payload, CustomActivityContext activityContext, ICurrentTransactionContext context,
								object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
		{
			bool isDebugEnabled = logger.IsDebugEnabled;

			if (isDebugEnabled)
			{
				logger.Debug($"Payload : {payload}");
			}
			com.alvirel.apm.appagent.api.ITransactionDemarcator transactionDelegate = TransactionMonitoringService.getTransactionDelegate();

			string displayName = getDisplayName(activityContext, payload, invokedObject, className, methodName, paramValues, thrownException, returnValue);
			if (isDebugEnabled)
			{
				logger.Debug($"Display name : {displayName}");
			}
			//Since Activity correlation points are not tied to begin call and end call of the same method
			//and there might be exceptions during inject/extract the value of any stateful variable after begin call
			//during the end call is not reliable. Hence for cleaner functioning "beginExternalCall" is kept

			string handle = transactionDelegate.beginExternalCall(displayName, displayName, false);
			try
			{
				// The correlation point validator also sees the return value and the exception;
				// both are null when this is called from method begin.
				if (CustomActivityUtil.isValid(activityContext.getCorrelationPointValidatorConfig(), invokedObject, className, methodName, paramValues, thrownException, returnValue))
				{
					CustomActivityUtil.decoratePayload(payload, handle, activityContext, logger);
				}
				else
				{
					if (isDebugEnabled)
					{
						logger.Debug("CorrelationPoint validation failed.");
					}
				}
			}
			finally
			{
				// Runs even if validation or decoration throws, so the external call opened above
				// is always closed.
				transactionDelegate.endExternalCall(false, null);
			}
		}

		/// <summary>
		/// Joins the non-empty values of the exit identifiers with underscores. The values are read
		/// from the payload or from the invoked object, depending on isUsePayloadForExitCallNaming.
		/// For example, the values "orders", "" and "eu" give "orders_eu"; no identifiers, or only
		/// empty values, give "UNKNOWN".
		/// </summary>
		private string getDisplayName(CustomActivityContext activityContext, object payloadObj, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue)
		{
			string displayName = null;
			MethodInvocationDataGathererConfig[] exitIdentifiers = activityContext.getExitIdentifiers();
			if (exitIdentifiers != null)
			{
				object holderForExitIdentifier = activityContext.isUsePayloadForExitCallNaming() ? payloadObj : invokedObject;

				StringBuilder exitIdentification = new StringBuilder();
				for (int i = 0; i < exitIdentifiers.Length; i++)
				{
					MethodInvocationDataGathererConfig exitIdentifier = exitIdentifiers[i];
					string exitIdentifyingData = InstrumentationPointUtil.getDataForMethod(holderForExitIdentifier, className, methodName, paramValues, returnValue, exitIdentifier);
					if (StringOperations.isNotEmpty(exitIdentifyingData))
					{
						// The separator goes only between entries, so the name never starts with
						// an underscore.
						if (exitIdentification.Length > 0)
						{
							exitIdentification.Append("_");
						}
						exitIdentification.Append(exitIdentifyingData);
					}
				}
				displayName = exitIdentification.ToString();
			}

			if (StringOperations.isEmpty(displayName))
			{
				displayName = "UNKNOWN";
			}
			return displayName;
		}

	}

}
