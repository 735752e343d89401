/*
 * Meets ITransientSessionOperationsHandler while holding no state: the constructor keeps none of
 * its three arguments, and no method reads or writes a field. Every query answers with null or
 * false, and both execute paths do nothing beyond returning. Because startSession and endSession
 * store nothing, session queries answer the same way before and after either call.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transientchannel.metrics
{
	public class MetricStreamOperationsHandler : ITransientSessionOperationsHandler
	{
		public MetricStreamOperationsHandler(IControllerTimeSkewHandler getSkewHandler, com.alvirel.ee.util.spi.ci globalScheduler, com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.IMetricAggregatorFactory metricAggregatorFactory)
		{
		}

		/// <summary>
		/// Returns a null SESSION_TYPE? rather than any enum value, so callers must check HasValue.
		/// </summary>
		public TransientOperationConstants.SESSION_TYPE? getTransientOperationsSessionType(
		                                               )
		{
			return default(TransientOperationConstants.SESSION_TYPE?);
		}

		/// <summary>
		/// Both synchronous paths return null, not an empty collection or an event, whatever
		/// operations are passed in.
		/// </summary>
		public no<com.alvirel.ee.events.TransientEventData> executeOperationsSynchronously(no<com.alvirel.ee.events.ITransientOperationInfo> operations
		                                                                    )
		{
			return null;
		}

		public com.alvirel.ee.events.TransientEventData executeOperationSynchronously(com.alvirel.ee.events.ITransientOperationInfo operationInfo)
		{
			return null;
		}

		/// <summary>
		/// Neither asynchronous method invokes the callback, so a caller waiting on it will never
		/// be notified.
		/// </summary>
		public void executeOperationsAsynchronously(no<com.alvirel.ee.events.ITransientOperationInfo> operations, ITransientSessionOperationCallback
		                                            callback)
		{
		}

		public void executeOperationAsynchronously(com.alvirel.ee.events.ITransientOperationInfo operationInfo, ITransientSessionOperationCallback
		                                           callback)
		{
		}

		public void startSession(string sessionID)
		{
		}

		public void endSession(string sessionID)
		{
		}

		public string getSessionID()
		{
			return null;
		}

		/// <summary>
		/// Always false, even right after startSession, since that call records no session.
		/// </summary>
		public bool isTransientOperationsSessionActive()
		{
			return false;
		}

		/// <summary>
		/// Returns null rather than an empty list.
		/// </summary>
		public IList<com.alvirel.ee.events.TransientEventData> getEventsToSend()
		{
			return null;
		}
	}
}
