/*
 * Turns transaction, exit-call, incoming-call and resource events into metric reports, all stored
 * in one ComponentPerformanceDataHolder that is built in the constructor and shared by every
 * method. Most methods first get an async activity key from the last link of the caller chain,
 * then ask the holder for the aggregator under that key and report a value to it. Several
 * per-transaction methods return early for background tasks. Exit-call and incoming-call counters
 * are built, resolved through safeGetMetricAggregator, reported, then released. Reporter
 * type-mismatch and metric-overflow exceptions are logged as warnings instead of reaching the
 * caller.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;
using Exception = System.Exception;
using String = System.String;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.messagetypes;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.util.javalang;
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	/// <summary>
	/// Implements the BT data lifecycle listener, but only hot disable has an effect here; the
	/// other methods are reporting entry points.
	/// </summary>
	public class ComponentMetricReporter : IBTDataLifecycleListener
	{
		/// <summary>
		/// Amount added to a per-minute counter for one occurrence, so each call, error, stall or
		/// message counts as exactly one.
		/// </summary>
		private const int INCREMENT_VALUE = 1;

		/// <summary>
		/// The single store of aggregators for this reporter, keyed partly by the async activity
		/// id; every reporting method goes through it.
		/// </summary>
		private readonly ComponentPerformanceDataHolder componentDataHolder;

		/// <summary>
		/// Kept so getComponentId can read the component id from the config channel each time a
		/// counter is built.
		/// </summary>
		private readonly IConfigManager configManager;

		/// <summary>
		/// The metric service is used only to get the aggregator factory for the holder and is not
		/// stored.
		/// </summary>
		public ComponentMetricReporter(IMetricHandler metricService, IConfigManager configManager)
		{
			this.componentDataHolder = new ComponentPerformanceDataHolder(metricService.getAggregatorFactory(), configManager);
			this.configManager = configManager;
		}
		
		/// <summary>
		/// Passes the hot disable on to the holder; the matching enable below does nothing, so
		/// nothing here undoes what the holder does on disable.
		/// </summary>
		public virtual void onTransactionMonitorHotDisable()
		{
			componentDataHolder.onTransactionMonitorHotDisable();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			// NOOP
		}

		/// <summary>
		/// Looks only at the last link of the chain and returns its latest thread id only when that
		/// link captures a thread fork. For a chain [A, B] where only A captures a fork, the result
		/// is null. A null or empty chain also gives null, and that null is passed on to the holder
		/// as the key.
		/// </summary>
		private String getAsyncActivityAddId(IList<ComponentLink> callerChain)
		{
			if (callerChain != null && callerChain.Count != 0)
			{
				ComponentLink componentLink = callerChain[callerChain.Count - 1];
				if(componentLink.isCapturingThreadFork())
					return componentLink.getLatestThreadAddId();
			}
			return null;
		}
		
		/// <summary>
		/// Skipped for background tasks. Otherwise it reports one call, the time taken, one error
		/// if the data handler has an error, and six socket figures when stats are available. All
		/// of these go under the same async key.
		/// </summary>
		public virtual void addToComponentLoadOccurrence(int timeTaken, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
		{
			if (context.isBackgroundTask())
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Component metric not reported for background transaction {context.getParentBusinessTransaction().getInternalName()}, id:{context.getParentBusinessTransaction().getId()}");
				}
				return;
			}

			string asyncActivityAddId = getAsyncActivityAddId(context.getCallerComponentList());
			
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Component level metric reported for Async ADD {asyncActivityAddId}");
			}
			
			// The same asyncActivityAddId is used for every reporter below, so calls, time, errors
			// and socket figures for one invocation land under one key.
			IMetricAggregator metricAggregatorAdapterInternal = componentDataHolder.getCallsPerMinReporter(asyncActivityAddId);
			
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Component level metric reported at aggregator {metricAggregatorAdapterInternal.GetHashCode()}");
			}
			
			metricAggregatorAdapterInternal.report(INCREMENT_VALUE);
			componentDataHolder.getResponseTimeReporter(asyncActivityAddId).report(timeTaken, true);
			
			// The error is counted separately from the call. A failed call therefore adds one to
			// calls per minute and one to errors per minute.
			if (context.getDataHandler().hasError())
			{
				componentDataHolder.getErrorsPerMinReporter(asyncActivityAddId).report(INCREMENT_VALUE);
			}
			
			// If stats are unavailable, the socket aggregators get no report at all rather than a
			// zero.
			if (context.areStatsAvailable())
			{
				componentDataHolder.getSocketReadReporter(asyncActivityAddId).report(context.getNumSocketReads());
				componentDataHolder.getSocketReadBytesReporter(asyncActivityAddId).report(context.getSocketReadBytes());
				componentDataHolder.getSocketReadTimeReporter(asyncActivityAddId).report(context.getSocketReadTime());
				componentDataHolder.getSocketWriteReporter(asyncActivityAddId).report(context.getNumSocketWrites());
				componentDataHolder.getSocketWriteBytesReporter(asyncActivityAddId).report(context.getSocketWriteBytes());
				componentDataHolder.getSocketWriteTimeReporter(asyncActivityAddId).report(context.getSocketWriteTime());
			}
		}
		
		/// <summary>
		/// Not keyed by an async activity id; the holder keeps a single aggregator for it.
		/// </summary>
		public virtual void reportAsyncProcessingTime(long timeTaken)
		{
			componentDataHolder.getAsyncProcessingTimeReporter().report(timeTaken, true);
		}
		
		/// <summary>
		/// Each end-to-end message adds one to messages per minute and records its time; neither
		/// report uses an async key.
		/// </summary>
		public virtual void reportEndToEndMessageTime(long timeTaken)
		{
			componentDataHolder.getMessagesPerMinReporter().report(INCREMENT_VALUE);
			componentDataHolder.getEndToEndTimeReporter().report(timeTaken);
		}
		
		/// <summary>
		/// Skipped for background tasks, like the other per-transaction counters.
		/// </summary>
		public virtual void addToComponentHeapAllocations(long numHeapAllocations, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
		{
			if (context.isBackgroundTask())
			{
				return;
			}
			String asyncActivityAddId = getAsyncActivityAddId(context.getCallerComponentList());
			
			IMetricAggregator reporter = componentDataHolder.getHeapAllocationsReporter(asyncActivityAddId);
			// The holder may return no aggregator for heap allocations, and in that case the value
			// is dropped.
			if (reporter != null)
				reporter.report(numHeapAllocations);
		}

		/// <summary>
		/// Unlike the neighbouring methods, there is no background-task check. A null context is
		/// accepted and reported under a null async key, and count is added as given rather than as
		/// one.
		/// </summary>
		public virtual void addToComponentInfrastructureErrorsPerMinOccurrence(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context, int count)
		{
			String asyncActivationId = null;

			if (context != null)
			{
				asyncActivationId = getAsyncActivityAddId(context.getCallerComponentList());
			}

			componentDataHolder.getInfrastructureErrorsPerMinReporter(asyncActivationId).report(count);
		}

		/// <summary>
		/// Counts one stall under the caller's async key. Background tasks are skipped.
		/// </summary>
		public virtual void addToComponentStallOccurance(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
		{
			if (context.isBackgroundTask())
			{
				return;
			}

			String asyncActivityAddId = getAsyncActivityAddId(context.getCallerComponentList());
			componentDataHolder.getNumberOfStallCallsReporter(asyncActivityAddId).report(INCREMENT_VALUE);
		}

		/// <summary>
		/// Counts one slow call under the caller's async key. Background tasks are skipped.
		/// </summary>
		public virtual void addToComponentSlowOccurance(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
		{
			if (context.isBackgroundTask())
			{
				return;
			}

			String asyncActivityAddId = getAsyncActivityAddId(context.getCallerComponentList());
			
			componentDataHolder.getNumberOfSlowCallsReporter(asyncActivityAddId).report(INCREMENT_VALUE);
		}

		/// <summary>
		/// Counts one very slow call under the caller's async key. Background tasks are skipped.
		/// </summary>
		public virtual void addToComponentVerySlowOccurance(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
		{
			if (context.isBackgroundTask())
			{
				return;
			}
			
			String asyncActivityAddId = getAsyncActivityAddId(context.getCallerComponentList());
			componentDataHolder.getNumberOfVerySlowCallsReporter(asyncActivityAddId).report(INCREMENT_VALUE);
		}
		
		/// <summary>
		/// Records the exit call in the holder, then reports the resource times collected on the
		/// context's current exit call. If the holder throws one of the two caught exceptions, the
		/// resource times step is not reached.
		/// </summary>
		public virtual void reportRegisteredExitCallData(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context,
			IList<com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink> callerChain, String toCompId, TransactionExitPointType? type, String exitPointSubtype,
			bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, ISocketUsageReporter socketUsageReporter,
			AExitComponent exitComponent, long numHeapAllocations)
		{
			try
			{
				String asyncActivityAddId = getAsyncActivityAddId(callerChain);

				componentDataHolder.reportRegisteredExitCallData(context, asyncActivityAddId, toCompId, type, exitPointSubtype,
					toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, socketUsageReporter, exitComponent, numHeapAllocations);

				reportResourceTimesForCurrentExitCall(context, componentDataHolder, toCompId, type, asyncActivityAddId, exitPointSubtype,
					exitComponent);
			}
			catch (MetricReporterTypeMismatchException e)
			{
				// The warning uses the enum name of type, matching the names used for exit-point
				// subtypes elsewhere in this class.
				logger.Warn(e, string.Format("Metric Reporter type mismatch for type [{0}], toComp [{1}] ", EnumHelper.getName((int) type.Value, type), toCompId));
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, string.Format("Metric Size exceeded, could not create reporter for  [{0}], toComp [{1}]", EnumHelper.getName((int) type.Value, type), toCompId));
			}
		}

		/// <summary>
		/// Reports value to the counter's aggregator and then releases the counter. The release
		/// happens only on the success path; when an exception is caught it is only logged.
		/// </summary>
		public virtual void reportCustomExitPointCustomMetricCounter(ComponentExitCallCustomMetricCounter componentCounter,
			long value)
		{
			try
			{
				IMetricAggregator metricAggregator = componentDataHolder.safeGetMetricAggregator(componentCounter);
				metricAggregator.report(value);
				componentCounter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, string.Format("Metric Reporter type mismatch for metric [{0}]", componentCounter));
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, string.Format("Metric Size exceeded, could not create reporter for [{0}]", componentCounter));
			}
		}

		/// <summary>
		/// Returns the holder's per-exit performance holder, with the exit point type passed both
		/// as the enum and as its name. On either caught exception it returns null, so callers must
		/// handle a null result.
		/// </summary>
		public virtual GeneralPerformanceDataHolder getOOTBCustomRegisteredExitCallData(String toCompId, TransactionExitPointType? type,
			IList<ComponentLink> callerChain, String exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent)
		{
			try
			{
				String asyncActivityAddId = getAsyncActivityAddId(callerChain);
				 String exitPointType = EnumHelper.getName((int) type.Value, type);

				return componentDataHolder.getRegisteredExitCallPerfDataHolder(asyncActivityAddId, toCompId, type,
					exitPointType, exitPointName, isElapsedTimeInNanos, exitComponent);
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, string.Format("Metric Reporter type mismatch for type [{0}], toComp [{1}] ", EnumHelper.getName((int) type.Value, type), toCompId));
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, string.Format("Metric Size exceeded, could not create reporter for  [{0}], toComp [{1}]", EnumHelper.getName((int) type.Value, type), toCompId));
			}
			return null;
		}
		
		/// <summary>
		/// Same flow as reportRegisteredExitCallData, except that resource times are reported with
		/// a null subtype.
		/// </summary>
		public virtual void reportOOTBCustomRegisteredExitCallData(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context,
			String toCompId, TransactionExitPointType? type, IList<ComponentLink> callerChain, String exitPointName,
			bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, ISocketUsageReporter socketUsageReporter,
			AExitComponent exitComponent)
		{
			try
			{
				String asyncActivityAddId = getAsyncActivityAddId(callerChain);

				componentDataHolder.reportOOTBCustomRegisteredExitCallData(context, asyncActivityAddId, toCompId, type, exitPointName,
					toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, socketUsageReporter, exitComponent);

				reportResourceTimesForCurrentExitCall(context, componentDataHolder, toCompId, type, asyncActivityAddId,
					null, exitComponent);
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, string.Format("Metric Reporter type mismatch for type [{0}], toComp [{1}] ", EnumHelper.getName((int) type.Value, type), toCompId));
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, string.Format("Metric Size exceeded, could not create reporter for  [{0}], toComp [{1}]", EnumHelper.getName((int) type.Value, type), toCompId));
			}
		}
		
		/// <summary>
		/// Builds the calls-per-minute counter first but reports only when
		/// isResponseTimeAndErrorReporter is true; otherwise nothing is reported. The subtype is
		/// the enum name and no exit component is attached. Example: callCount 3, timeTaken 120,
		/// error false reports 3 calls and 120 to response time, with no errors.
		/// </summary>
		public virtual void addToComponentExitCallOccurrence(IList<ComponentLink> callerChain, TransactionExitPointType? exitType,
			String toComponentID, int timeTaken, bool error, bool isResponseTimeAndErrorReporter, int callCount, int errorCallCount)
		{
			String asyncActivityAddId = getAsyncActivityAddId(callerChain);
			ComponentExitCallPerformanceCounter countPerformanceCounter = ComponentExitCallPerformanceCounter.@get(
				getComponentId(), asyncActivityAddId, BTPerformanceCounterType.CALLS_PER_MIN, exitType,
				EnumHelper.getName((int) exitType.Value, exitType), toComponentID, null);
			if (isResponseTimeAndErrorReporter)
			{
				reportOccurrence(countPerformanceCounter, callCount);

				
				ComponentExitCallPerformanceCounter responseTimePerformanceCounter = ComponentExitCallPerformanceCounter.@get(
					getComponentId(), asyncActivityAddId, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, exitType,
					EnumHelper.getName((int) exitType.Value, exitType), toComponentID, null);
					reportTime(responseTimePerformanceCounter, timeTaken);

				if (error)
				{
					ComponentExitCallPerformanceCounter errorsPerMinPerformanceCounter = ComponentExitCallPerformanceCounter.@get(
						getComponentId(), asyncActivityAddId, BTPerformanceCounterType.ERRORS_PER_MIN, exitType,
						EnumHelper.getName((int) exitType.Value, exitType), toComponentID, null);
						// Errors are reported with errorCallCount, not callCount, so a batch of 5
						// calls with 2 failures adds 2 here.
						reportOccurrence(errorsPerMinPerformanceCounter, errorCallCount);
				}
			}
		}
		
		/// <summary>
		/// Read on every counter creation, not cached, so each counter uses the config channel's
		/// current id.
		/// </summary>
		private long getComponentId()
		{
			return configManager.getIConfigChannel().getComponentID();
		}

		/// <summary>
		/// Batch variant that also carries a backend id, a subtype and min/max times. A foreign-app
		/// target gets an ExitForeignAppComponent holding both the id string and the backend id.
		/// Any other target gets an ExitComponent with the component id set after construction.
		/// </summary>
		public virtual void addToComponentExitCallOccurrence(IList<ComponentLink> callerChain, TransactionExitPointType? exitType, String exitPointSubtype,
			long registeredBackendId, String toComponentID, bool componentIsForeignAppId,
			int timeTaken, bool error, bool isResponseTimeAndErrorReporter, int callCount, int errorCallCount, int min, int max)
		{	
			AExitComponent toComponent = null;
			if (componentIsForeignAppId)
			{
				toComponent = new ExitForeignAppComponent(toComponentID, new ADLong(registeredBackendId));
			}
			else
			{
				toComponent = new ExitComponent(new ADLong(registeredBackendId));
				toComponent.setComponentId(toComponentID);
			}

			String asyncActivityAddId = getAsyncActivityAddId(callerChain);
			ComponentExitCallPerformanceCounter countPerformanceCounter = ComponentExitCallPerformanceCounter.@get(
				getComponentId(), asyncActivityAddId, BTPerformanceCounterType.CALLS_PER_MIN, exitType, exitPointSubtype,
				toComponentID, toComponent);
			
			// As in the other overload, nothing is reported unless isResponseTimeAndErrorReporter
			// is true.
			if (isResponseTimeAndErrorReporter)
			{
				reportOccurrence(countPerformanceCounter, callCount);

				
				ComponentExitCallPerformanceCounter responseTimePerformanceCounter = ComponentExitCallPerformanceCounter.@get(
					getComponentId(), asyncActivityAddId, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, exitType, exitPointSubtype,
					toComponentID, toComponent);
				
				// Passes the batch size and extremes, so one report can stand for many calls. For
				// example, 4 calls with min 10 and max 90 go in as one report.
				reportTime(responseTimePerformanceCounter, timeTaken, callCount, min,
					max);

				if (error)
				{
					ComponentExitCallPerformanceCounter errorsPerMinPerformanceCounter = ComponentExitCallPerformanceCounter.@get(
						getComponentId(), asyncActivityAddId, BTPerformanceCounterType.ERRORS_PER_MIN, exitType, exitPointSubtype,
						toComponentID, toComponent);
						reportOccurrence(errorsPerMinPerformanceCounter, errorCallCount);
				}
			}
		}
		
		/// <summary>
		/// Rejects a missing exit type with a warning, then uses the enum name as the subtype for
		/// the fuller overload.
		/// </summary>
		public virtual void addToIncomingCallOccurrence(String fromComponent, IList<ComponentLink> callerComponentList,
			TransactionExitPointType? exitType)
		{
			if (!exitType.HasValue)
			{
				logger.Warn("Cannot add to incoming call occurrence, exitType is null!");
				return;
			}
			
			addToIncomingCallOccurrence(fromComponent, callerComponentList, exitType,
				 EnumHelper.getName((int) exitType.Value, exitType));
		}

		/// <summary>
		/// For async messaging services the async key stays null, so these incoming calls are not
		/// grouped under the caller's fork id. Every other exit type uses the caller chain's key.
		/// </summary>
		public virtual void addToIncomingCallOccurrence(String fromComponent, IList<ComponentLink> callerComponentList,
			TransactionExitPointType? exitType, String exitSubtype)
		{
			String asyncActivityAddId = null;
			if (!AsyncMessagingType.isAsyncMessagingService(exitType, exitSubtype))
			{
				asyncActivityAddId = getAsyncActivityAddId(callerComponentList);
			}

			if (!exitType.HasValue)
			{
				logger.Warn("Cannot add to incoming call occurrence, exitType is null!");
				return;
			}

			ComponentPerformanceCounter counter;
			// JMS gets its own counter type, keyed by the source component only, with no subtype.
			if (exitType.HasValue && exitType == TransactionExitPointType.JMS)
			{
				counter = new ComponentJMSExitCallPerformanceCounter(getComponentId(), asyncActivityAddId,
					BTPerformanceCounterType.CALLS_PER_MIN, fromComponent);
			}
			else
			{
				// The given subtype is kept unless the last caller link has a custom async
				// messaging subtype.
				String exitSubTypeToUse = exitSubtype;
				// overwrite ExitSubtype of the last element of callerComponentList if subtype is custom activity type
				if (callerComponentList != null && callerComponentList.Count > 0)
				{
					com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink
						lastComponentLink = callerComponentList[callerComponentList.Count - 1];
					if (AsyncMessagingType.isCustomAsyncMessagingService(lastComponentLink.getExitPointSubType()))
					{
						exitSubTypeToUse = lastComponentLink.getExitPointSubType();
					}
				}
				
				counter = new ComponentIncomingExitCallPerformanceCounter(getComponentId(), asyncActivityAddId,
					BTPerformanceCounterType.CALLS_PER_MIN, fromComponent, exitType, exitSubTypeToUse);
			}

			// Incoming calls always count as a single occurrence.
			reportOccurrence(counter);
		}

		/// <summary>
		/// One-occurrence entry point. It is protected internal virtual, so a subclass can change
		/// how single occurrences are reported.
		/// </summary>
		protected internal virtual void reportOccurrence(ComponentPerformanceCounter counter)
		{
			reportOccurrence(counter, 1);
		}

		/// <summary>
		/// Shared path for counts: resolve the aggregator, report, release. Type-mismatch and
		/// overflow exceptions are logged and swallowed, so callers never see them, and release is
		/// skipped in those cases.
		/// </summary>
		private void reportOccurrence(ComponentPerformanceCounter counter, int callCount)
		{
			try
			{
				IMetricAggregator metricAggregator = componentDataHolder.safeGetMetricAggregator(counter);
				metricAggregator.report(callCount);
				counter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, string.Format("Metric Reporter type mismatch for metric [{0}]", counter));
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, string.Format("Metric Size exceeded, could not create reporter for [{0}]", counter));
			}
		}
		
		/// <summary>
		/// Same resolve, report and release path as reportOccurrence, but records one time value.
		/// </summary>
		private void reportTime(ComponentPerformanceCounter counter, int timeTaken)
		{
			try
			{
				IMetricAggregator metricAggregator = componentDataHolder.safeGetMetricAggregator(counter);
				metricAggregator.report(timeTaken);
				counter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, string.Format("Metric Reporter type mismatch for metric [{0}]",counter));
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, string.Format("Metric Size exceeded, could not create reporter for [{0}]", counter));
			}
		}

		/// <summary>
		/// Batch form. It casts the resolved aggregator to IMetricReporter so it can pass the
		/// count, min and max along with the time.
		/// </summary>
		private void reportTime(ComponentPerformanceCounter counter, int timeTaken, long count, long min,
			long max)
		{
			try
			{
				IMetricReporter
					metricAggregator = (IMetricReporter) componentDataHolder.safeGetMetricAggregator(counter);
				metricAggregator.report(timeTaken, count, min, max);
				counter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, string.Format("Metric Reporter type mismatch for metric [{0}]",counter));
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, string.Format("Metric Size exceeded, could not create reporter for [{0}]", counter));
			}
		}

		/// <summary>
		/// Exposes the shared holder itself, so any caller works on the same aggregators as this
		/// reporter.
		/// </summary>
		public virtual ComponentPerformanceDataHolder getComponentPerformanceDataHolder()
		{
			return componentDataHolder;
		}
		
		/// <summary>
		/// Walks the nested map from resource to metric type to time and sends each pair to the
		/// holder as a separate report. For example, one resource with a wait time and an own time
		/// gives two reportResourceMetric calls. Nothing happens for a null context, a null current
		/// exit call, or a null map.
		/// </summary>
		private void reportResourceTimesForCurrentExitCall(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext ctc,
			ComponentPerformanceDataHolder perfDataHolder, String toCompId, TransactionExitPointType? exitPointType,
			String asyncActivityAddId, String exitPointSubtype, AExitComponent exitComponent)
		{
			if (ctc != null)
			{
				// The message is built only when trace is enabled, which avoids ToString and
				// enum-name lookups on every exit call.
				if (logger.IsTraceEnabled)
				{
					logger.Trace(String.Format(
						"reportResourceTimesForCurrentExitCall() called for ctc=\"{0}\" exitPointType=\"{1}\" exitPointSubtype=\"{2}\"",
						ctc.ToString(), exitPointType != null ? EnumHelper.getName((int) exitPointType.Value, exitPointType) : "null", exitPointSubtype != null ? exitPointSubtype : "null"));
				}
				
				CurrentExitCall exitCall = ctc.getCurrentExitCall();
				if (exitCall != null)
				{
					// The map is taken through cleanupAndGetMapOfResourceTimes on the exit call,
					// so reading it is tied to that call's cleanup.
					ADMap<IResource, ADMap<String, ADLong>> resourceTimesMap = exitCall.cleanupAndGetMapOfResourceTimes();
					if (resourceTimesMap != null)
					{
						foreach (IResource resource in resourceTimesMap.Keys)
						{
							ADMap<String, ADLong> resourceTimes = resourceTimesMap.@get(resource);
							foreach (String metricType in resourceTimes.Keys)
							{
								ADLong timeTaken = resourceTimes.@get(metricType);
								perfDataHolder.reportResourceMetric(resource, metricType, toCompId, exitPointType, asyncActivityAddId,
									exitComponent, null, exitPointSubtype, timeTaken.@get().Value);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Thread-pool wait time goes straight to the holder, without an async key.
		/// </summary>
		public virtual void incrementTimeWaitingForThreadPool(long timeTaken)
		{
			componentDataHolder.incrementTimeWaitingForThreadPool(timeTaken);
		}
		
		/// <summary>
		/// Thread-pool run time goes straight to the holder, without an async key.
		/// </summary>
		public virtual void incrementTimeRunningOnThreadPool(long timeTaken)
		{
			componentDataHolder.incrementTimeRunningOnThreadPool(timeTaken);
		}
		
		/// <summary>
		/// Sums times across every resource, ignoring which resource they belong to. Only the
		/// metric types "Time Owning Resource" and "Time Waiting For Resource" are used; other
		/// types are skipped. Example: two resources each owning for 5 gives two increments of 5.
		/// </summary>
		public virtual void updateResourceMetricsForTranEnd(ResourceUsageHolder resourceUsageHolder)
		{
			ADMap<IResource, ADMap<String, ADLong>> map = resourceUsageHolder.getMapOfResourceUsage();
			if (map == null)
			{
				return;
			}
			ICollection<ADMap<String, ADLong>> resourceTimes = map.values();
			foreach (ADMap<String, ADLong> resourceTimesMap in resourceTimes)
			{
				ICollection<String> metricTypes = resourceTimesMap.Keys;
				foreach (String metricType in metricTypes)
				{
					ADLong metricValue = resourceTimesMap.@get(metricType);
					if (metricType.Equals("Time Owning Resource"))
					{
						incrementResourceOwnTime(metricValue.@get().Value);
					}
					else if (metricType.Equals("Time Waiting For Resource"))
					{
						incrementResourceWaitTime(metricValue.@get().Value);
					}
				}
			}
		}
		
		/// <summary>
		/// Adds resource wait time to the holder's component-wide total.
		/// </summary>
		private void incrementResourceWaitTime(long timeTaken)
		{
			componentDataHolder.incrementTimeWaitingForResource(timeTaken);
		}

		/// <summary>
		/// Adds resource owning time to the holder's component-wide total.
		/// </summary>
		private void incrementResourceOwnTime(long timeTaken)
		{
			
			componentDataHolder.incrementTimeSpentOwningResourceAggregator(timeTaken);
		}

		/// <summary>
		/// One lazily created logger shared by every instance. Debug and trace messages are guarded
		/// by level checks before they are formatted.
		/// </summary>
		private static readonly ILogger logger = new LazyLogger("com.alvirel.ComponentMetricReporter");
	}
}
