/*
 * An operations handler for the metric stream's transient sessions that keeps none of its three
 * constructor arguments and holds no state. Every query returns null or false, including the
 * session type. Sessions and operations are accepted without effect, so asynchronous callbacks are
 * never invoked.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

using IControllerTimeSkewHandler = com.alvirel.ee.agent.commonservices.timeskewhandling.spi.IControllerTimeSkewHandler;
using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
using IMetricAggregatorFactory = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.IMetricAggregatorFactory;
using TransientEventData = com.alvirel.ee.events.TransientEventData;
using ITransientOperationInfo = com.alvirel.ee.events.ITransientOperationInfo;
using TransientOperationConstants = com.alvirel.ee.controller.api.constants.TransientOperationConstants;
using ITransientSessionOperationCallback = com.alvirel.ee.agent.commonservices.transientoperations.ITransientSessionOperationCallback;
using ITransientSessionOperationsHandler = com.alvirel.ee.agent.commonservices.transientoperations.ITransientSessionOperationsHandler;

namespace com.alvirel.ee.agent.appagent.services.transientchannel.metrics
{

	/// <summary>
	/// Transient session operations handler for the metric stream.
	/// </summary>
	public class MetricStreamOperationsHandler : ITransientSessionOperationsHandler
	{
		/// <summary>
		/// The skew handler, scheduler and aggregator factory are dropped on entry, so no member
		/// can reach them.
		/// </summary>
		public MetricStreamOperationsHandler(IControllerTimeSkewHandler getSkewHandler, IAgentScheduledExecutorService globalScheduler, IMetricAggregatorFactory metricAggregatorFactory)
        {
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public TransientOperationConstants.SESSION_TYPE? getTransientOperationsSessionType()
        {
			// Returns null rather than a session type, so a caller that switches on the value must
			// handle that case; the log handler returns LOGS here instead.
			return null;
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public TransientEventData executeOperationSynchronously(ITransientOperationInfo operationInfo)
        {
			// Gives null for every operation, whatever its info.
			return null;
		}

		/// <summary>
		/// Neither the set nor the callback is read, so no completion is ever reported.
		/// </summary>
		[AlviRel.Common.Translation.JavaNotImplemented]
		public void executeOperationsAsynchronously(ADHashSet<ITransientOperationInfo> operations, ITransientSessionOperationCallback callback)
        {
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public void executeOperationAsynchronously(ITransientOperationInfo operationInfo, ITransientSessionOperationCallback callback)
        {
		}

		/// <summary>
		/// Stores nothing, so afterwards getSessionID still returns null and
		/// isTransientOperationsSessionActive still returns false.
		/// </summary>
		[AlviRel.Common.Translation.JavaNotImplemented]
		public void startSession(string sessionID)
        {
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public void endSession(string sessionID)
        {
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public string getSessionID()
        {
			return null;
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public bool isTransientOperationsSessionActive()
        {
			return false;
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public IList<TransientEventData> getEventsToSend()
        {
			// Returns null rather than an empty list, so callers must guard before iterating.
			return null;
		}
	}

}
