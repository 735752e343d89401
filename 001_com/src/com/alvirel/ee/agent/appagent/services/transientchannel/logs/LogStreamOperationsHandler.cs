/*
 * An operations handler for the log stream's transient sessions. It reports LOGS as its session
 * type but holds no state, so sessions are not tracked, asynchronous calls never reach their
 * callback, and every query returns null or false.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transientchannel;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transientchannel.logs
{
	public class LogStreamOperationsHandler : ITransientSessionOperationsHandler
	{
		public LogStreamOperationsHandler(IAgentScheduledExecutorService globalScheduler)
        {
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public TransientOperationConstants.SESSION_TYPE? getTransientOperationsSessionType()
        {
			// Returns the LOGS value and never null, unlike the metric handler's counterpart.
			return TransientOperationConstants.SESSION_TYPE.LOGS;
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public TransientEventData executeOperationSynchronously(ITransientOperationInfo operationInfo)
        {
			// Returns null for any operation, so callers get no event data back.
			return null;
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public void executeOperationsAsynchronously(ADHashSet<ITransientOperationInfo> operations, ITransientSessionOperationCallback callback)
        {
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public void executeOperationAsynchronously(ITransientOperationInfo operationInfo, ITransientSessionOperationCallback callback)
        {
		}

		/// <summary>
		/// startSession and endSession store nothing, so getSessionID stays null and
		/// isTransientOperationsSessionActive stays false after either call.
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
			// Returns null rather than an empty list, so callers must check before iterating.
			return null;
		}
	}

}
