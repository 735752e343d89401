/*
 * Implements the JMX handler's session operations as constant results and no-ops: the session type
 * is JMX, the synchronous call and session ID return null, the active check returns false, and the
 * start, end and asynchronous calls do nothing, so no callback is invoked.
 */
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations
{
	/// <summary>
	/// The session members of the JMX handler. A .NET process has no JMX, so like the logs
	/// handler it only reports its session type and runs no operation.
	/// </summary>
	public partial class JMXTransientOperationsHandler
	{
		/// <summary>
		/// The return type is nullable, but this handler never returns null.
		/// </summary>
		public TransientOperationConstants.SESSION_TYPE? getTransientOperationsSessionType()
		{
			return TransientOperationConstants.SESSION_TYPE.JMX;
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public TransientEventData executeOperationSynchronously(ITransientOperationInfo operationInfo)
		{
			// A caller that uses this result must handle null, since no event data is produced.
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
			// The ID passed to startSession is not kept, so this reads null.
			return null;
		}

		[AlviRel.Common.Translation.JavaNotImplemented]
		public bool isTransientOperationsSessionActive()
		{
			// Stays false even after startSession, because that call stores nothing.
			return false;
		}
	}
}
