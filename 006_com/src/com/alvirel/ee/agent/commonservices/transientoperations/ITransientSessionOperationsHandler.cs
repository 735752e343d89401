using System;
using System.Collections.Generic;

using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
using TransientOperationRequest = com.alvirel.ee.events.ITransientOperationInfo;
using TransientOperationResponse = com.alvirel.ee.events.TransientEventData;

namespace com.alvirel.ee.agent.commonservices.transientoperations
{
	/// <summary>
	/// Generic interface to process transient operations for the session of the given type.
	/// </summary>
	public interface ITransientSessionOperationsHandler
	{
		/// <summary>
		/// Return the type of transient operations session supported by
		/// this instance. All implementations of this must be thread safe.
		/// </summary>
		/// <returns> the session type. Never null. </returns>
		TransientOperationConstants.SESSION_TYPE? getTransientOperationsSessionType();

		/// <summary>
		/// Execute all of the given operations synchronously on the calling thread
		/// and return a list of responses, one for each operation in the argument list.
		/// </summary>
		/// <param name="operations"> the operations that are to be executed, synchronously, on the calling thread </param>
		/// <returns> a list of responses, one for each operation executed. The list will be in the same order as the argument
		/// list, and the number of responses will be the same as the number of arguments. Any
		/// failure to perform a particular operation will be reflected within that particular entry's response. Every
		/// operation will be executed even if an exception occurs, one operation causing
		/// a failure will not fail other unrelated operations. The list of responses will have the same exact number
		/// of response operations as the number of argument operations. </returns>
		Collection<TransientOperationResponse> executeOperationsSynchronously(Collection<TransientOperationRequest> operations);

		/// <summary>
		/// Execute a single operation, synchronously, and wait for results.
		/// </summary>
		TransientOperationResponse executeOperationSynchronously(TransientOperationRequest operationInfo);

		/// <summary>
		/// Execute the given operations, asynchronously, and call the callback when all results are available.
		/// </summary>
		void executeOperationsAsynchronously(Collection<TransientOperationRequest> operations, ITransientSessionOperationCallback callback);

		/// <summary>
		/// Execute the given operation asynchronously
		/// </summary>
		void executeOperationAsynchronously(TransientOperationRequest operationInfo, ITransientSessionOperationCallback callback);

		/// <summary>
		/// Start a transient operations session;
		/// when done invoke <seealso cref="#endSession(String) endSession"/>.
		/// More than one transient operations session is as permitted as long as each is separated by it's own call to #startSession/#endSession()
		/// </summary>
		/// <param name="sessionID"> session id </param>
		void startSession(System.String sessionID);

		/// <summary>
		/// Ends a transient operations session, to end a session started with
		/// <seealso cref="#startSession(String) startSession"/>.
		/// </summary>
		void endSession(System.String sessionID);

		/// <returns> the transient session id currently active or null if no time limited session is currently active </returns>
		System.String getSessionID();

		/// <returns> if a transient operations session is currently active, else false </returns>
		System.Boolean isTransientOperationsSessionActive();

        /// <summary>
        /// Responses that are still waiting to be sent. Implementations must be thread safe, and
        /// the session type they return is never null. Sessions may repeat, but each needs its own
        /// startSession and endSession pair. The synchronous batch runs every operation even when
        /// one fails, returns exactly one response per request in the same order, and records each
        /// failure in that operation's own response. getSessionID returns null when no time-limited
        /// session is active.
        /// </summary>
        IList<TransientOperationResponse> getEventsToSend();
	}
}
