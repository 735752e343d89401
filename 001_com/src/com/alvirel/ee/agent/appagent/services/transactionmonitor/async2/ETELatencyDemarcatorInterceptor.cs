/*
 * Intercepts instrumented methods to end an end-to-end latency segment when the call matches a
 * class-method demarcation config. Begin finds the current thread's transaction identification
 * context and loads its async transaction configs from the correlation delegator while they are
 * unset. It then passes that context to end as state only when a demarcator config is present. End
 * takes the first demarcation config whose method definition matches the call, and the async
 * metric reporter ends the segment and reports its metrics.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	public class ETELatencyDemarcatorInterceptor : AFastTrackedMethodInterceptor
	{
		private const string NAME = "com.alvirel.ETELatencyDemarcatorInterceptor";

		private const string DESC = "async.handoff.ETELatencyDemarcatorInterceptor";

		private readonly ILogger logger = new LazyLogger("com.alvirel.async.ETELatencyDemarcatorInterceptor");

		/// <summary>
		/// Fetched once at construction and used by both the begin and the end callbacks.
		/// </summary>
		private readonly ITransactionMonitor txMonitor;

		public ETELatencyDemarcatorInterceptor()
		{
			txMonitor = TransactionMonitoringService.getTransactionMonitor();
		}

		/// <summary>
		/// Returns null when there is no current transaction or no demarcator config. The state
		/// passed to onMethodEndTracked then fails its type check, so nothing is reported.
		/// </summary>
		public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("ETELatencyDemarcatorInterceptor.onMethodBeginTracked");
			}
			TransactionIdentificationContext idContext = getTransactionIdentificationContextForCurrentThread();
			if (idContext == null)
			{
				return null;
			}
			object ret = null;
			// Configs are looked up by business transaction id only while they are unset on the
			// context, and later calls on the same context reuse the stored set. If no delegator
			// is available they stay unset, and the lookup runs again on the next call.
			if (idContext.getAsyncTransactionConfigs() == null)
			{
				ETELatencyCorrelationDelegator provider = TransactionMonitoringService.getEteLatencyCorrelationDelegator();
				if (provider != null)
				{
					long btid = idContext.getBtID();
					ADHashSet<com.alvirel.ee.controller.api.dto.AsyncTransactionConfig> configList = provider.getAsyncTransactionConfigsForBT(btid);
					idContext.setAsyncTransactionConfigs(configList);
				}
			}
			if (idContext.isETELatencyDemarcatorConfigPresent())
			{
				ret = idContext;
			}
			return ret;
		}

		private TransactionIdentificationContext getTransactionIdentificationContextForCurrentThread()
		{
			TransactionIdentificationContext transactionIdentificationContext = null;
			ICurrentTransactionContext currentTransactionContext = txMonitor.getCurrentTransaction();
			if (currentTransactionContext != null)
			{
				transactionIdentificationContext = currentTransactionContext.getTransactionIdentificationContext();
			}
			return transactionIdentificationContext;
		}

		public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, int transformationId)
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("ETELatencyDemarcatorInterceptor.onMethodEndTracked");
			}
			if (state is TransactionIdentificationContext)
			{
				TransactionIdentificationContext idContext = (TransactionIdentificationContext)state;
				foreach (com.alvirel.ee.controller.api.dto.AsyncTransactionConfig config in idContext.getAsyncTransactionConfigs())
				{
					// Only CLASS_METHOD_DEMARCATION configs count, and matchMethod is given the
					// receiver, class and method names, arguments, thrown exception and return
					// value of the call.
					if (com.alvirel.ee.controller.api.dto.AsyncTransactionConfigType.CLASS_METHOD_DEMARCATION == config.getConfigType() && InstrumentationPointUtil.matchMethod(config.getMethodDefinition(), invokedObject, className, methodName, paramValues, thrownException, returnValue))
					{
						AsyncMetricReporter asyncMetricReporter = txMonitor.getAsyncMetricReporter();
						bool isE2ELatencyReportingSuccessful = asyncMetricReporter.endE2eLatencySegment(idContext, true);
						if (isE2ELatencyReportingSuccessful)
						{
							ICurrentTransactionContext currentTransactionContext = txMonitor.getCurrentTransaction();
							if (currentTransactionContext != null)
							{
								logger.Debug($"End-to-end latency metric updated for transaction: {currentTransactionContext.getTransaction().getDisplayName()} config used: {config}");
							}
						}
						// Metrics are reported whether or not ending the segment succeeded, and
						// the outcome is passed along.
						asyncMetricReporter.reportEteLatencySegmentMetrics(idContext, isE2ELatencyReportingSuccessful);
						// Stops at the first matching config, so one call ends the segment at most
						// once.
						break;
					}
				}
			}
		}

		public override int getInterceptorId()
		{
			return FastInterceptorClassRegistry.getETELatencyDemarcatorInterceptorId();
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

		public override bool shouldCallOnMethodEnd()
		{
			return true;
		}

		public override bool shouldPassReturnValueToOnMethodEnd()
		{
			return true;
		}
	}
}
