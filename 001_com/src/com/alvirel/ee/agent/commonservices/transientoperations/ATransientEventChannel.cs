/*
 * Runs transient sessions, with at most one active session ID per session type, and moves
 * operations from the controller to per-type handlers and their result events back again. When a
 * session starts, a polling task is scheduled every 1000 ms if none is running. Each run fetches
 * operations into workQueue and executes them one at a time. It then sends the gathered events
 * through sendEventsToController and queues any operations in the reply for a later run. Finally
 * it ends sessions idle longer than keepAliveTimeInMillis. Once no activity timestamps remain,
 * stopChannel cancels the task, and asynchronous handler results reach the same eventsToSend queue
 * through Callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transientoperations;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using static com.alvirel.ee.controller.api.constants.TransientOperationConstants;

namespace com.alvirel.ee.agent.commonservices.transientoperations
{
	/// <summary>
	/// Subclasses supply the controller transport through the two abstract methods; all session
	/// bookkeeping lives here.
	/// </summary>
	public abstract class ATransientEventChannel
	{
		protected internal readonly ILogger logger;
		/// <summary>
		/// Idle limit per session type, 1,800,000 ms (30 minutes) by default, compared by the
		/// polling task against activityTimestamps.
		/// </summary>
		internal int keepAliveTimeInMillis = DEFAULT_MAX_INACTIVITY_TIME_PERIOD_IN_MILLIS;
		protected internal ADMap<SESSION_TYPE?, ITransientSessionOperationsHandler> handlers;
		internal ADLinkedBlockingQueue<ITransientOperationInfo> workQueue;
		internal ADLinkedBlockingQueue<TransientEventData> eventsToSend;
		private const int DEFAULT_POLLING_FREQUENCY_IN_MILLIS = 1000;
		private const int DEFAULT_MAX_INACTIVITY_TIME_PERIOD_IN_MILLIS = 1800000;
		/// <summary>
		/// While true, the polling task returns at once without working; stopChannel and hotDisable
		/// set it, and a session start or hotEnable clears it.
		/// </summary>
		internal volatile bool stopRunning;
		private IAgentScheduledExecutorService scheduler;
		/// <summary>
		/// A non-null future marks the channel as active; stopChannel nulls it so the next session
		/// start schedules a fresh task.
		/// </summary>
		private volatile IAgentScheduledFuture pollerFuture;
		/// <summary>
		/// Maps each session type to its single current session ID.
		/// </summary>
		internal ADConcurrentHashMap<SESSION_TYPE?, string> activeSessions;
		/// <summary>
		/// Last activity per session type in ClockUtils milliseconds. It is refreshed on session
		/// start, on each operation that has a handler, on handler events and on callbacks.
		/// </summary>
		internal ADConcurrentHashMap<SESSION_TYPE?, ADLong> activityTimestamps;
		protected internal IControllerTimeSkewHandler timeSkewHandler;
		private Callback transientOperationCallback;

		protected internal ATransientEventChannel (ILogger logger, IControllerTimeSkewHandler timeSkewHandler, ADMap<SESSION_TYPE?, ITransientSessionOperationsHandler> handlers, IAgentScheduledExecutorService scheduler)
		{
			this.logger = logger;
			this.timeSkewHandler = timeSkewHandler;
			this.handlers = handlers;
			this.activeSessions = new ADConcurrentHashMap<SESSION_TYPE?, string> (1);
			this.activityTimestamps = new ADConcurrentHashMap<SESSION_TYPE?, ADLong> (1);
			this.workQueue = new ADLinkedBlockingQueue<ITransientOperationInfo> ();
			this.eventsToSend = new ADLinkedBlockingQueue<TransientEventData> ();
			this.scheduler = scheduler;
			// The callback gets this same eventsToSend queue instance, so asynchronous results
			// join the synchronous ones on the next send.
			this.transientOperationCallback = new Callback (this, eventsToSend);
		}

		/// <summary>
		/// Called once per polling run to fetch new operations.
		/// </summary>
		protected internal abstract IList<ITransientOperationInfo> getOperationsFromController (ILogger logger);

		/// <summary>
		/// Delivers a batch of events; the operations it returns are put on workQueue and run on a
		/// later poll.
		/// </summary>
		protected internal abstract IList<ITransientOperationInfo> sendEventsToController (IList<TransientEventData> events, ILogger logger);

		private void  startSession (ITransientOperationInfo transientOperationInfo)
		{
			var sessionType = EnumHelper.getEnum<SESSION_TYPE?> (typeof(SESSION_TYPE), transientOperationInfo.getSessionType()); 

			// A null from putIfAbsent means no session existed for this type. Otherwise a
			// different ID replaces the old session: stopping it removes its entry, so the
			// recursive call can then claim the slot. The same ID again does nothing.
			if (this.activeSessions.putIfAbsent (sessionType, transientOperationInfo.getSessionId ()) == null) {
				this.startSessionInternal (transientOperationInfo.getSessionId (), sessionType);
			} else {
				var existingSessionForThisSessionType = this.activeSessions.get (sessionType);

				if (existingSessionForThisSessionType != null && !existingSessionForThisSessionType.Equals (transientOperationInfo.getSessionId ())) {
					this.stopSession (existingSessionForThisSessionType, sessionType); 
					this.startSession (transientOperationInfo);
				}
			}
		}

		private void  startSessionInternal (string newSessionId, SESSION_TYPE? sessionType)
		{
			// Starting a session re-enables the polling task and schedules it again if stopChannel
			// left no future.
			this.stopRunning = false;

			if (!isChannelActive ()) {
				this.startChannel (DEFAULT_POLLING_FREQUENCY_IN_MILLIS);
			}

			notifyOperationHandlers (newSessionId, sessionType, EnumHelper.getNameForEnumConstant<OPERATIONS> (0, OPERATIONS.START_SESSION));
			// Stamping the activity time now keeps the new session from expiring on the next
			// inactivity check.
			this.activityTimestamps.put (sessionType, new ADLong(ClockUtils.getCurrentTime()));
			this.logger.Info ($"Started session for sessionType [{sessionType}]");
		}

		/// <summary>
		/// Executes the operations on the caller's thread and queues any synchronous results for
		/// the poller to send.
		/// </summary>
		public virtual void  handleOperations<T> (IList<T> operations) where T:ITransientOperationInfo
		{
			CollectionHelper.addAll(this.eventsToSend, this.executeOperations (operations));
		}

		private void  notifyOperationHandlers (string sessionID, SESSION_TYPE? sessionType, string operationName)
		{
			// The operation name is turned back into an enum; only START_SESSION and END_SESSION
			// are forwarded to the handler for the type.
			var operationEnumUsed = EnumHelper.getEnum<OPERATIONS>(typeof(OPERATIONS), operationName);

			var handler = this.handlers.get (sessionType);

            if (operationEnumUsed != null) {
				switch (operationEnumUsed) {
					case OPERATIONS.START_SESSION:
						handler.startSession (sessionID);
						break;
					case OPERATIONS.END_SESSION:
						handler.endSession (sessionID);
						break;
				}
			}
		}

		private bool  isChannelActive ()
		{
			return this.pollerFuture != null;
		}

		internal void  stopChannel ()
		{
			this.stopRunning = true;
			if (this.pollerFuture != null) {
				this.cancelPollingTask (this.pollerFuture);
				this.pollerFuture = null;
			}
			this.logger.Info ("######### Stopped the transient event channel ########");
		}

		protected internal virtual void  cancelPollingTask (IAgentScheduledFuture future)
		{
            future.cancel(true);
		}

		private void  startChannel (int pollingFrequencyInMillis)
		{
			this.pollerFuture = this.scheduler.scheduleAtFixedRate (new EventChannelPollingTask (this),
				                   0L, pollingFrequencyInMillis, AgentTimeUnit.MILLISECONDS);
			this.logger.Info ("########  Started the transient event channel ########");
		}

		/// <summary>
		/// Ends the session only when sessionId matches the active one for the type. The handler is
		/// told before both map entries are removed; a mismatch just logs a warning.
		/// </summary>
		protected internal virtual void  stopSession (string sessionId, SESSION_TYPE? sessionType)
		{
			var activeSessionId = this.activeSessions.get (sessionType);
			if (activeSessionId != null && activeSessionId.Equals (sessionId)) {
				this.notifyOperationHandlers (sessionId, sessionType, EnumHelper.getNameForEnumConstant<OPERATIONS> (1, OPERATIONS.END_SESSION));
				this.activeSessions.remove (sessionType);
				this.activityTimestamps.remove (sessionType);
				this.logger.Info ($"Ended session for sessionType [{sessionType}]");
			} else {
				this.logger.Warn ($"Session type [{sessionType}] with session ID does not exist.");
			}
		}

		public virtual void  hotEnable ()
		{
			this.stopRunning = false;
		}

		public virtual void  hotDisable ()
		{
			// Each active type is stopped with the ID its handler reports. The clears below then
			// empty both maps and drop all queued events and operations, whether or not those IDs
			// matched.
			this.stopRunning = true;
			var iterator = this.activeSessions.keySetIterator ();
			while (iterator.hasNext()) {
				var sessionType = iterator.next();
				var handler = handlers.get(sessionType);
				this.stopSession(handler.getSessionID(), sessionType);
			}
			this.activeSessions.clear();
			this.activityTimestamps.clear();
			this.eventsToSend.clear();
			this.workQueue.clear();
		}

		/// <summary>
		/// Runs the requests in order and returns only events produced synchronously; asynchronous
		/// results arrive later through Callback.
		/// </summary>
		private ICollection<TransientEventData>  executeOperations<T> (IList<T> requests) where T:ITransientOperationInfo
		{
			var eventsToSend = new List<TransientEventData>();
			foreach (T request in requests) {
				var operation = (ITransientOperationInfo)request;
                var sessionType = EnumHelper.getEnum<SESSION_TYPE?> (typeof(SESSION_TYPE), operation.getSessionType ());
				var operationEnumUsed = EnumHelper.getEnum<OPERATIONS> (typeof(OPERATIONS), operation.getOperation ());
				this.logOperationsReceived (operation);

				// Looked up per request, so sessions started or stopped by earlier requests in the
				// same list are seen here.
				var existingSessionForThisRequestSessionType = this.activeSessions.get (sessionType);
				switch(operationEnumUsed)
				{
				case OPERATIONS.START_SESSION:
					this.startSession(operation);
					break;
				case OPERATIONS.END_SESSION:
					this.stopSession(operation.getSessionId(), sessionType);
					break;
				default:
					// Any other operation needs its session first: with none active one is
					// started, and with a different ID active startSession replaces it. For
					// example, with session a active for the type, a request for session b stops
					// a, starts b, then executes.
					if (existingSessionForThisRequestSessionType == null || !existingSessionForThisRequestSessionType.Equals(operation.getSessionId()))
					{
						this.startSession(operation);
						var eventData = this.executeOperationInternal(operation);

						if (eventData != null) {
							eventsToSend.Add (eventData);
						}
					} else {
						var eventData = this.executeOperationInternal(operation);
						if (eventData != null) {
							eventsToSend.Add (eventData);
						}
					}
					break;
				}
			}

			return eventsToSend;
		}

		protected internal virtual void  logOperationsReceived (ITransientOperationInfo operationInfo)
		{
			var stringBuilder = new StringBuilder();

			// Only the first name-value parameter is inspected, and only a
			// TransientBTSnapshotConfig adds detail; a non-empty list of other types appends
			// nothing more.
			if (this.logger.IsInfoEnabled)
			{
				StringOperations.resetLength(stringBuilder);

				stringBuilder.Append("Received operation [").Append(operationInfo.getOperation()).Append("], sessionType [").Append(operationInfo.getSessionType()).Append("], opId [").Append(operationInfo.getOpId()).Append("]");
				if (operationInfo.getNvpList() != null && operationInfo.getNvpList().Length != 0)
				{
					var opParms = operationInfo.getNvpList();
                    if (opParms[0] is TransientBTSnapshotConfig) {
						var btConfig = (TransientBTSnapshotConfig)opParms[0];
						stringBuilder.Append(", param ["). Append(btConfig.getBtName()).Append(", ").Append(btConfig.getEntryPointType()).Append("]");
					}
				}
				else
				{
					stringBuilder.Append("  opParams = EMPTY");
				}

				logger.Info(stringBuilder.ToString());
			}
		}

		private TransientEventData  executeOperationInternal (ITransientOperationInfo operationInfo)
		{
			var sessionType = EnumHelper.getEnum<SESSION_TYPE?>(typeof(SESSION_TYPE), operationInfo.getSessionType ());
			var handler = this.handlers.get (sessionType);

			// Without a handler for the type, the operation is dropped and no activity is
			// recorded.
			if (handler != null)
			{
				this.activityTimestamps.put (sessionType, new ADLong(ClockUtils.getCurrentTime()));
			    // Operations that ask for it, and every operation for a LIVE_MODE handler, run
			    // asynchronously and yield null here; their events return through
			    // transientOperationCallback.
			    if (operationInfo.shouldExecuteAsynchronously() || (handler.getTransientOperationsSessionType()) == SESSION_TYPE.LIVE_MODE)
				{
					handler.executeOperationAsynchronously(operationInfo, this.transientOperationCallback);
				}
				else
				{
					var eventData = handler.executeOperationSynchronously (operationInfo);
					if (eventData != null) {
						return eventData;
					}
				}
			}

			return null;
		}

		internal class EventChannelPollingTask : IAgentRunnable {
			private readonly ATransientEventChannel channel;
			internal readonly IList<TransientEventData> _eventsToSend = new List<TransientEventData> ();
			internal readonly IList<ITransientOperationInfo> _requestsToExecute = new List<ITransientOperationInfo> ();

			internal EventChannelPollingTask(ATransientEventChannel channel)
			{
				this.channel = channel;
			}

			/// <summary>
			/// The three steps run in order, so events produced by this run's operations are sent
			/// before idleness is judged. Any exception is logged here rather than leaving run.
			/// </summary>
			public virtual void  run ()
			{
				if (channel.logger.IsTraceEnabled)
				{
					channel.logger.Trace($"ENTER {ReflectionUtilityCommon.getName(typeof(EventChannelPollingTask))}.run()");
				}

				try
				{
					if (channel.stopRunning)
					{
						return;
					}

					this.handleOperations();
					this.sendEvents();
					this.checkForInActivity();
				}
				catch (Exception exception)
				{
					channel.logger.Error (exception, "Error in transient event processing loop :  ");
				}
				finally
				{
					if (channel.logger.IsTraceEnabled)
					{
						channel.logger.Trace($"EXIT {ReflectionUtilityCommon.getName(typeof(EventChannelPollingTask))}.run()");
					}
				}
			}

			private void  handleOperations ()
			{
				// _requestsToExecute is reused between runs, so it is emptied first.
				this._requestsToExecute.Clear();
				try
				{
					// A failed fetch is only logged, so work already queued still runs.
					this.handleNewOperationsArrived(channel.getOperationsFromController(channel.logger));
				}
				catch (Exception exception)
				{
					channel.logger.Error (exception, "Error occurred while receiving operations from controller : ");
				}

				if (!channel.workQueue.isEmpty())
				{
					// Draining first means operations queued while these run wait for the next
					// poll; this includes replies from sendEvents below.
					channel.workQueue.drainTo(this._requestsToExecute);

					foreach (ITransientOperationInfo request in this._requestsToExecute)
					{
						try
						{
							// Each request is executed and its events sent on its own, so one
							// failing request is logged and the rest still run.
							IList<ITransientOperationInfo> requestsToExecute = CollectionHelper.asList (new ITransientOperationInfo[] {request});
							ICollection<TransientEventData> collectedEvents = channel.executeOperations (requestsToExecute);
							CollectionHelper.addAll(channel.eventsToSend, collectedEvents);
							this.sendEvents();
						}

						catch (Exception exception)
						{

                            channel.logger.Error(exception, $"Error occurred while executing transient operation -  Session Type: {request.getSessionType()} Operation Id: {request.getOpId()} Operation: {request.getOperation()}");
						}
					}
				}
			}

			private void  handleNewOperationsArrived (IList<ITransientOperationInfo> operations)
			{
				if (operations != null && operations.Count > 0)
				{
					var operationsArrived = new List<string> (operations.Count);

					foreach (ITransientOperationInfo requestObject in operations)
					{
						operationsArrived.Add(requestObject.getOperation());
					}

					if (channel.logger.IsInfoEnabled)
					{
						var iMaxLength =  1024;
						channel.logger.Info($"New operations arrived: {ArrayUtils.objectArrayListToString(operationsArrived, iMaxLength)}");
					}

					// Queued rather than run directly; handleOperations drains workQueue.
					CollectionHelper.addAll(channel.workQueue, operations);
				}
			}

			private void  sendEvents ()
			{
				try
				{
					// Pulls pending events from every handler, and a handler with events counts as
					// activity for its type.
					foreach (ITransientSessionOperationsHandler handler in channel.handlers.values())
					{
						var eventsToSend = handler.getEventsToSend();

						if (eventsToSend != null && eventsToSend.Count > 0) {
							var sessionType = handler.getTransientOperationsSessionType();
							channel.activityTimestamps.put (sessionType, new ADLong(ClockUtils.getCurrentTime()));
							CollectionHelper.addAll (channel.eventsToSend, eventsToSend);
						}
					}

					if (!channel.eventsToSend.isEmpty())
					{
						// If sending throws, the drained events stay in _eventsToSend and go out
						// with the next batch, because the list is cleared only after a send
						// returns.
						channel.eventsToSend.drainTo(this._eventsToSend);
						var operationsFromController = channel.sendEventsToController(this._eventsToSend, channel.logger);
						this.handleNewOperationsArrived(operationsFromController);
						this._eventsToSend.Clear();
					}
				}
				catch (Exception exception)
				{
					channel.logger.Error (exception, "Error occurred during sending events : ");
				}
			}

			private void  checkForInActivity ()
			{
				var currentTime = ClockUtils.getCurrentTime();
				var stringBuilder = new StringBuilder();
				var iterator = channel.activityTimestamps.keySetIterator();
				while (iterator.hasNext())
				{
					var sessionType = iterator.next();
					var lastActivityTimestamp = channel.activityTimestamps.get(sessionType);
					// The comparison is strict: with the 1,800,000 ms default, a session last
					// active at 0 expires at 1,800,001 but not at 1,800,000.
					if (currentTime - lastActivityTimestamp.get().Value > channel.keepAliveTimeInMillis)
					{
						StringOperations.setLength(stringBuilder, 0);
						var sessionId = channel.activeSessions.get(sessionType);
						// A timestamp with no active session is just discarded.
						if (sessionId == null)
						{
							channel.activityTimestamps.remove(sessionType);
							continue;
						}
						// The handler is told to end the session here, and stopSession then
						// notifies it again through END_SESSION and removes both map entries.
						channel.handlers.get(sessionType).endSession(sessionId);
						stringBuilder.Append("Transient Session for ").Append("sessionType [").Append(sessionType).Append("] ").Append("will be stopped due to expiration of Max Inactivity Period [").Append(channel.keepAliveTimeInMillis).Append("] ms");
						channel.logger.Info(stringBuilder.ToString());
						channel.stopSession(sessionId, sessionType);
					}
				}

				// With no timestamps left the channel stops; the next session start schedules it
				// again.
				if (channel.activityTimestamps.isADCHMEmpty())
				{
					channel.logger.Info("No active sessions exist. The transient event channel will be terminated.");
					channel.stopChannel();
				}
			}
		}

		/// <summary>
		/// Given to handlers for asynchronous operations so their results reach the channel's send
		/// queue.
		/// </summary>
		internal class Callback : ITransientSessionOperationCallback {
			private readonly ATransientEventChannel channel;
			private ADLinkedBlockingQueue<TransientEventData> eventsToSend;

			internal Callback(ATransientEventChannel channel, ADLinkedBlockingQueue<TransientEventData> eventsToSend)
			{
				this.channel = channel;
				this.eventsToSend = eventsToSend;
			}

			public virtual void  addOperationResults (SESSION_TYPE? sessionType, ADHashSet<TransientEventData> eventsToSend)
			{
				// The timestamp is refreshed even for an empty result set, so a handler that
				// reports in keeps its session from expiring.
				channel.activityTimestamps.put(sessionType, new ADLong(ClockUtils.getCurrentTime()));
				if (eventsToSend.Count > 0)
				{
					CollectionHelper.addAll(this.eventsToSend, eventsToSend);
				}
			}
		}
	}
}
