/*
 * Relays transient operations between the controller and one handler per session type. A scheduled
 * TODSender task polls the controller through the subclass's getOperationsFromController, runs
 * each received operation through extractOperations, and ships queued results with
 * sendEventsToController. Operations that come back from a send are queued for the next tick.
 * Session state lives in sessionIDs (the active ID per type) and lastAccessed (the last activity
 * per type); START_SESSION and END_SESSION operations change it, and an idle check ends sessions
 * unused longer than sessionInactivityTimeout. When no session remains the task is cancelled, and
 * the next session start schedules it again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.spi;
using ADLong = com.alvirel.ee.agent.util.javalang.ADLong;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.util.clock;
using TransientBTSnapshotConfig = com.alvirel.ee.controller.api.dto.transientoperations.TransientBTSnapshotConfig;
using ITransientOperationParameters = com.alvirel.ee.controller.api.dto.transientoperations.ITransientOperationParameters;
namespace com.alvirel.ee.agent.commonservices.transientoperations
{
	/// <summary>
	/// Subclasses supply the two controller calls; everything else, including session bookkeeping
	/// and the polling task, is handled here.
	/// </summary>
	public abstract class ATransientEventChannel
	{
		/// <summary>
		/// Delay in milliseconds between the end of one TODSender run and the start of the next.
		/// </summary>
		private const int Alarm = 1000;
		/// <summary>
		/// Idle limit in milliseconds, 30 minutes, after which DumpSession ends a session.
		/// </summary>
		private const int SessionInactivityTimeout = 1800000;

		protected internal readonly ILogger logger;
		/// <summary>
		/// One handler per session type; session start, session end and operation execution for a
		/// type are all sent to the handler stored here.
		/// </summary>
		protected internal IMap<TransientOperationConstants.SESSION_TYPE?, ITransientSessionOperationsHandler> handlers;
		/// <summary>
		/// Operations received from the controller, waiting for the sender task to drain and
		/// execute them.
		/// </summary>
		internal LinkedBlockingQueue<Operation> receivedOperations;
		/// <summary>
		/// Results waiting to be sent; the same queue instance is shared with the asynchronous
		/// callback.
		/// </summary>
		internal LinkedBlockingQueue<EventSummary> toSend;

		/// <summary>
		/// When true, TODSender.run returns at once without polling, sending or checking idle
		/// sessions.
		/// </summary>
		internal volatile bool isChannelHotDisabled = false;
		private IScheduler scheduler;
		/// <summary>
		/// Null means no sender task is scheduled; startsession uses this to decide whether to
		/// schedule one.
		/// </summary>
		private volatile IFuture mySchedule;
		/// <summary>
		/// Holds at most one active session ID per session type.
		/// </summary>
		internal SynchronizedMap<TransientOperationConstants.SESSION_TYPE?, string> sessionIDs;
		// tracks the last time we ran operation on a session
		internal SynchronizedMap<TransientOperationConstants.SESSION_TYPE?, ADLong> lastAccessed;
		protected internal IControllerTimeSkewHandler timeSkewHandler;
		private TransientSessionOperationCallback callback;

		protected internal abstract IList<Operation> getOperationsFromController(ILogger logger);

		protected internal abstract IList<Operation> sendEventsToController(IList<EventSummary> events, ILogger logger);

		/// <summary>
		/// Instance copy of the idle limit, so code in the same assembly can change it per channel.
		/// </summary>
		internal int sessionInactivityTimeout = SessionInactivityTimeout;

		protected internal ATransientEventChannel(ILogger logger, IControllerTimeSkewHandler timeSkewHandler, IMap<TransientOperationConstants.SESSION_TYPE?, ITransientSessionOperationsHandler> handlers, IScheduler scheduler)
		{
			this.logger = logger;
			this.timeSkewHandler = timeSkewHandler;
			this.handlers = handlers;
			this.sessionIDs = new SynchronizedMap<TransientOperationConstants.SESSION_TYPE?, string>(1);
			this.lastAccessed = new SynchronizedMap<TransientOperationConstants.SESSION_TYPE?, ADLong>(1);
			this.receivedOperations = new LinkedBlockingQueue<Operation>();
			this.toSend = new LinkedBlockingQueue<EventSummary>();
			this.scheduler = scheduler;
			// The callback is given the same toSend queue, so asynchronous results and synchronous
			// results are sent together.
			callback = new TransientSessionOperationCallback(this, toSend);
		}

		/// <summary>
		/// Makes the operation's session the active one for its type. putIfAbsent returns the
		/// existing ID if there is one, so a non-null value means a session is already open. If
		/// that session has the same ID, nothing changes. If it has a different ID, the old session
		/// is ended and removed, and the recursive call then finds the slot empty and starts the
		/// new session.
		/// </summary>
		private void updateReceivedOperationsWithSessionData(Operation operation)
		{
			TransientOperationConstants.SESSION_TYPE? sessionType = EnumsValueOf.ValueOf<TransientOperationConstants.SESSION_TYPE?>(typeof(TransientOperationConstants.SESSION_TYPE), operation.getSessionType());
			if (sessionIDs.putIfAbsent(sessionType, operation.getSessionID()) != null)
			{
				object sess = sessionIDs.get(sessionType);
				if (sess is string && !((string)sess).Equals(operation.getSessionID()))
				{
					stopSession((string) sess, sessionType);
					// try again!
					updateReceivedOperationsWithSessionData(operation);
				}
				return;
			}
			// Reached only when putIfAbsent stored the new ID, so the session is started exactly
			// once per ID.
			startsession(operation.getSessionID(), sessionType);
		}

		/// <summary>
		/// Clears the hot-disable flag and schedules the sender if none is running, so starting a
		/// session also restarts a stopped channel. The handler registered for the type then starts
		/// the session, and its timestamp is recorded for the idle check.
		/// </summary>
		private void startsession(string sessionid, TransientOperationConstants.SESSION_TYPE? sessiontype)
		{
			isChannelHotDisabled = false;
			if (!IsThereAScheduler())
			{
				ScheduleTransientOperationTask(Alarm);
			}
			executeSessionOperation(sessionid, sessiontype, EnumsValueOf.Name<TransientOperationConstants.OPERATIONS>(0, TransientOperationConstants.OPERATIONS.START_SESSION));
			lastAccessed.put(sessiontype, new ADLong(SystemClock.currentTimeMillis()));
			logger.info(string.Concat(new object[] { "Session to track transient operation has started for sessionId:", sessionid, " SessionType:", sessiontype, " successfully." }));
		}

		/// <summary>
		/// Entry point for operations supplied from outside the polling loop; their results are
		/// only queued and go out on the next sender tick.
		/// </summary>
		public virtual void handleOperations<T>(IList<T> operations) where T : Operation
		{
			CollectionUtils.addAll(toSend, extractOperations(operations));
		}

		/// <summary>
		/// Turns the operation name back into an enum value and calls the matching session method
		/// on the type's handler. Any other operation name does nothing.
		/// </summary>
		private void executeSessionOperation(string sessionid, TransientOperationConstants.SESSION_TYPE? sessiontype, string operation)
		{
			TransientOperationConstants.OPERATIONS? op = EnumsValueOf.ValueOf<TransientOperationConstants.OPERATIONS>(typeof(TransientOperationConstants.OPERATIONS), operation);
			object @object = handlers.get(sessiontype);

			switch (op)
			{
				case TransientOperationConstants.OPERATIONS.START_SESSION:
					((ITransientSessionOperationsHandler)@object).startSession(sessionid);
					return;
				case TransientOperationConstants.OPERATIONS.END_SESSION:
					((ITransientSessionOperationsHandler)@object).endSession(sessionid);
					return;
				default:
					break;
			}

		}

		private bool IsThereAScheduler()
		{
			return mySchedule != null;
		}

		/// <summary>
		/// Used when no sessions remain. Setting the flag makes any run that is still pending
		/// return early, and clearing mySchedule lets the next startsession schedule a fresh task.
		/// </summary>
		internal void stopSessionAndUnscheduleTask()
		{
			isChannelHotDisabled = true;
			if (mySchedule != null)
			{
				mySchedule.cancel(true);
				mySchedule = null;
			}
			logger.info("Transient operation task stopped successfully.");
		}

		private void ScheduleTransientOperationTask(int intervaltoUse)
		{
			// The initial delay is zero, so the first run can start immediately; later runs wait
			// intervaltoUse milliseconds after the previous one finishes.
			mySchedule = scheduler.scheduleWithFixedDelay(new TODSender(this), 0L, intervaltoUse, TimeUnit.MILLISECONDS);
			logger.info("Transient Operation task scheduled successfully.");
		}

		/// <summary>
		/// Stops a transient operation session if it is the appropriate session.
		/// </summary>
		/// <param name="sessionId"> the session's ID </param>
		/// <param name="sessionType"> the session's type </param>
		protected internal virtual void stopSession(string sessionId, TransientOperationConstants.SESSION_TYPE? sessionType)
		{
			object activeSessionId = sessionIDs.get(sessionType);
			// The handler is told to end the session, and both maps are cleared, only when the
			// given ID is the active one for its type; otherwise only a warning is logged.
			if (activeSessionId is string && ((string)activeSessionId).Equals(sessionId))
			{
				executeSessionOperation(sessionId, sessionType, EnumsValueOf.Name<TransientOperationConstants.OPERATIONS>(1, TransientOperationConstants.OPERATIONS.END_SESSION));
				sessionIDs.remove(sessionType);
				lastAccessed.remove(sessionType);
				logger.info("The session with sessionId:" + sessionId + " with SessionType:" + sessionType + " has ended.");
			}
			else
			{
				logger.warn("Attempted to stop session with sessionType:" + sessionType + " and sessionId:" + sessionId + ", but it was not the active session. Active sessionId: " + (string)activeSessionId);
			}
		}

		/// <summary>
		/// Only clears the flag; sessions and queued work removed by hotDisable are not restored.
		/// </summary>
		public virtual void hotEnable()
		{
			isChannelHotDisabled = false;
		}
		/// <summary>
		/// Stops every tracked session and then drops all session state and both queues. The
		/// scheduled task stays in place but returns early while the flag is set.
		/// </summary>
		public virtual void hotDisable()
		{
			isChannelHotDisabled = true;
			IIterator<TransientOperationConstants.SESSION_TYPE?> all = sessionIDs.keySetIterator();
			while (all.hasNext())
			{
				TransientOperationConstants.SESSION_TYPE? sessiontype = all.next();
				ITransientSessionOperationsHandler op = handlers.get(sessiontype);
				// The ID is taken from the handler rather than from sessionIDs, so stopSession
				// only ends the session when the two agree; otherwise it logs a warning.
				stopSession(op.getSessionID(), sessiontype);
			}
			// Clears the maps even for sessions that stopSession skipped because the IDs did not
			// match.
			sessionIDs.clear();
			lastAccessed.clear();
			toSend.clear();
			receivedOperations.clear();
		}
		/// <summary>
		/// Processes operations returned from the controller through the Transient Session Handlers.
		/// 
		/// - START_SESSION and END_SESSION trigger a handler session change and produce no results.
		/// - All other operations are executed on the handler of their session type.
		/// </summary>
		/// <returns> The results that should be sent to the controller. </returns>
		private ICollection<EventSummary> extractOperations<T>(IList<T> operation) where T : Operation
		{
			IList<EventSummary> resultsToSend = new List<EventSummary>();
			foreach (T op in operation)
			{
				TransientOperationConstants.SESSION_TYPE? sessiontype = EnumsValueOf.ValueOf<TransientOperationConstants.SESSION_TYPE?>(typeof(TransientOperationConstants.SESSION_TYPE), op.getSessionType());
				TransientOperationConstants.OPERATIONS? operations = EnumsValueOf.ValueOf<TransientOperationConstants.OPERATIONS>(typeof(TransientOperationConstants.OPERATIONS), op.getOperationName());
				logOperationsReceived(op);
				// The active ID is read before any session change, so the final branch compares
				// against the session that was active before this operation.
				object activeSessionId = sessionIDs.get(sessiontype);
				if (operations == TransientOperationConstants.OPERATIONS.START_SESSION)
				{
					//Update Handler and Active Session ID
					updateReceivedOperationsWithSessionData(op);
				}
				else if (operations == TransientOperationConstants.OPERATIONS.END_SESSION)
				{
					stopSession(op.getSessionID(), sessiontype);
				}
				else if (activeSessionId is string && ((string)activeSessionId).Equals(op.getSessionID()))
				{
					EventSummary result = executeOperation(op);
					if (result != null)
					{
						resultsToSend.Add(result);
					}
				}
				else
				{
					updateReceivedOperationsWithSessionData(op);
					EventSummary results = executeOperation(op);
					if (results != null)
					{
						resultsToSend.Add(results);
					}
				}
			}
			return resultsToSend;
		}

		/// <summary>
		/// Subclass should log newly available operations
		/// </summary>
		/// <param name="operationInfo"> </param>
		protected internal virtual void logOperationsReceived(Operation operationInfo)
		{
			StringBuilder sb = new StringBuilder();
			// Returns before building any text when info logging is off.
			if (!logger.isInfoEnabled())
			{
				return;
			}
			StringUtils.LogToBuilder(sb);
			sb.Append("Transient Operation Information: OperationName :").Append(operationInfo.getOperationName()).Append(" ,SessionType: ").Append(operationInfo.getSessionType()).Append(" ,SessionId(Ideally GUID or UUID): ").Append(operationInfo.getSessionID()).Append(" ,OperationId: ").Append(operationInfo.getOperationId()).Append("  ,Operation Parameters Available: ");
			// Extra detail is added only when the first parameter is a TransientBTSnapshotConfig.
			// Other parameter types add nothing, and in that case no trailing newline is appended.
			if (operationInfo.getOperationParameters() != null && operationInfo.getOperationParameters().Length > 0)
			{
				object operationParameters = operationInfo.getOperationParameters();
				if (((ITransientOperationParameters[]) operationParameters)[0] is TransientBTSnapshotConfig)
				{
					TransientBTSnapshotConfig op = (TransientBTSnapshotConfig) ((ITransientOperationParameters[]) operationParameters)[0];
					sb.Append(" Operation : ").Append(op.getBtName())
							.Append(" Snapshots will be collected for: ").Append(op.getEntryPointType())
							.Append("\n");
				}
			}
			else
			{
				sb.Append("\n");
			}

			logger.info(sb.ToString());
		}

		/// <summary>
		/// Handles single Operations in this channel
		/// </summary>
		/// <param name="op"> </param>
		/// <returns> </returns>
		private EventSummary executeOperation(Operation op)
		{
			TransientOperationConstants.SESSION_TYPE? sessLookicalType = EnumsValueOf.ValueOf<TransientOperationConstants.SESSION_TYPE?>(typeof(TransientOperationConstants.SESSION_TYPE), op.getSessionType());
			object @object = handlers.get(sessLookicalType);
			if (@object != null)
			{
				lastAccessed.put(sessLookicalType, new ADLong(SystemClock.currentTimeMillis()));
				if (op.isAsync())
				{
					((ITransientSessionOperationsHandler) @object).executeOperationAsynchronously(op, callback);
				}
				else
				{
					EventSummary result = ((ITransientSessionOperationsHandler) @object).executeOperationSynchronously(op);
					if (result != null)
					{
						return result;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Pushes the data outside of the channel.
		/// </summary>
		internal class TODSender : KnownRunnable
		{

			internal readonly IList<EventSummary> toSendList;
			internal readonly IList<Operation> opsToCollect;
			private readonly ATransientEventChannel outerInstance;

			internal TODSender(ATransientEventChannel outerInstance)
			{
				this.outerInstance = outerInstance;
				toSendList = new List<EventSummary>();
				opsToCollect = new List<Operation>();
			}

			public virtual void run()
			{
				if (outerInstance.logger.isTraceEnabled())
				{
					outerInstance.logger.trace("Entering " + ReflectUtils.GetClassName(typeof(TODSender)) + ".run()");
				}
				try
				{
					if (outerInstance.isChannelHotDisabled)
					{
						return;
					}
					// The order matters. Operations are received and executed first, pending
					// results are sent next, and only then are idle sessions checked, so activity
					// from this tick counts before any timeout is judged.
					GetInformation();
					sendOperationResults();
					DumpSession();
				}
				catch (Exception excep)
				{
					outerInstance.logger.error("An unexcepted exception was thrown by the transient channel when running.", excep);
				}
				finally
				{
					if (outerInstance.logger.isTraceEnabled())
					{
						outerInstance.logger.trace("Leaving " + ReflectUtils.GetClassName(typeof(TODSender)) + ".run()");
					}
				}
			}
			/// <summary>
			/// Failures are caught here, so the send and idle check in run still take place.
			/// </summary>
			private void GetInformation()
			{
				try
				{
					IList<Operation> receivedOps = outerInstance.getOperationsFromController(outerInstance.logger);
					processOperations(receivedOps);
					// Each drained operation is executed on its own and its results are sent right
					// away. Operations returned by those sends are added to receivedOperations
					// after the drain, so they wait for the next tick.
					if (!outerInstance.receivedOperations.isEmpty())
					{
						opsToCollect.Clear();
						outerInstance.receivedOperations.drainTo(opsToCollect);
						foreach (Operation flushover in opsToCollect)
						{
							Operation[] toBeExecltuedSinglton = new Operation[] { flushover };
							IList<Operation> o = CollectionUtils.buildList(toBeExecltuedSinglton);
							ICollection<EventSummary> results = outerInstance.extractOperations(o);
							CollectionUtils.addAll(outerInstance.toSend, results);
							sendOperationResults();
						}
						opsToCollect.Clear();
					}
				}
				catch (Exception e)
				{
					outerInstance.logger.error("Couldn't read the transient operations from the controller.", e);
				}
			}
			/// <summary>
			/// Logs received ops and queues them for processing
			/// </summary>
			/// <param name="ops"> The ops returned from the controller </param>
			private void processOperations(IList<Operation> ops)
			{
				if (ops != null && ops.Count > 0)
				{
					List<string> operationIds = new List<string>(ops.Count);
					foreach (Operation op in ops)
					{
						operationIds.Add(op.getOperationName());
					}
					if (outerInstance.logger.isInfoEnabled())
					{
						outerInstance.logger.info("Received Operations from Controller. OperationIdentifiers as follows: " + ListUtils.toString(operationIds, 1024));
					}
					CollectionUtils.addAll(outerInstance.receivedOperations, ops);
				}
			}

			/// <summary>
			/// Collects the results from the handlers and sends them to the controller
			/// </summary>
			private void sendOperationResults()
			{
				try
				{
					// A non-empty batch from a handler refreshes its type's last-access time, even
					// when no session of that type is active. DumpSession later drops such a
					// timestamp once it times out.
					foreach (ITransientSessionOperationsHandler handler in outerInstance.handlers.values())
					{
						IList<EventSummary> opstoSend = handler.getEventsToSend();

						if (opstoSend != null && opstoSend.Count > 0)
						{
							outerInstance.lastAccessed.put(handler.getTransientOperationsSessionType(), new ADLong(SystemClock.currentTimeMillis()));
							CollectionUtils.addAll(outerInstance.toSend, opstoSend);
						}
					}
					if (!outerInstance.toSend.isEmpty())
					{
						// Everything queued so far is drained into the reused buffer and sent in
						// one call. Any operations the controller returns are queued for later
						// execution.
						outerInstance.toSend.drainTo(toSendList);
						IList<Operation> opsReceived = outerInstance.sendEventsToController(toSendList, outerInstance.logger);
						processOperations(opsReceived);
						toSendList.Clear();
					}
				}
				catch (Exception e)
				{
					outerInstance.logger.error("Error while trying to send data for controller.", e);
				}
			}

			/// <summary>
			/// Sanity check for session clean-up (in case agent loses track of session)
			/// </summary>
			private void DumpSession()
			{
				long current = SystemClock.currentTimeMillis();
				StringBuilder s = new StringBuilder();

				IIterator<TransientOperationConstants.SESSION_TYPE?> keyset = outerInstance.lastAccessed.keySetIterator();
				while (keyset.hasNext())
				{
					TransientOperationConstants.SESSION_TYPE? next = keyset.next();
					object time = outerInstance.lastAccessed.get(next);
					if ((current - ((ADLong) time).get().Value) > outerInstance.sessionInactivityTimeout)
					{
						StringUtils.setLength(s, 0);
						object sessionId = outerInstance.sessionIDs.get(next);
						if (sessionId == null)
						{
							outerInstance.lastAccessed.remove(next);
							continue;
						}
						object handle = outerInstance.handlers.get(next);
						((ITransientSessionOperationsHandler) handle).endSession(sessionId as string);
						s.Append("Session to track transient operations with sessionId:").Append(sessionId as string).Append(" and sessionType:").Append(next).Append(" is not being accessed (no access for ").Append(outerInstance.sessionInactivityTimeout).Append(" ms)." + "\n" + "Issuing a stop command on the session to cleanup channel resources (the framework using it is already finished or has yet to begin using any session)");
						outerInstance.logger.info(s.ToString());
						outerInstance.stopSession((string) sessionId, next);
					}
				}
				// Once no timestamps remain, the task cancels itself and disables the channel; the
				// next START_SESSION re-enables the channel and schedules the task again.
				if (outerInstance.lastAccessed.isEmpty())
				{
					outerInstance.logger.info("The map of openSessions is empty and the TODSender task will be stopped.");
					outerInstance.stopSessionAndUnscheduleTask();
				}
			}

		}
		/// <summary>
		/// Where operation results are placed to eventually push to the controller </summary>
		internal class TransientSessionOperationCallback : ITransientSessionOperationCallback
		{
			private readonly ATransientEventChannel outerInstance;
			//gathered asynchronous responses from op over session
			private readonly LinkedBlockingQueue<EventSummary> toSend;
			internal TransientSessionOperationCallback(ATransientEventChannel outerInstance, LinkedBlockingQueue<EventSummary> toSend)
			{
				this.outerInstance = outerInstance;
				this.toSend = toSend;
			}

			/// <summary>
			/// Refreshes the session's last-access time even when the batch is empty, so any
			/// callback activity keeps the session from timing out. Non-empty results join the
			/// channel's toSend queue and are sent on the next tick.
			/// </summary>
			public virtual void addOperationResults(TransientOperationConstants.SESSION_TYPE? transientOperationType, IQueue<EventSummary> opsresults)
			{
				outerInstance.lastAccessed.put(transientOperationType, new ADLong(SystemClock.currentTimeMillis()));
				if (opsresults.Count > 0)
				{
					CollectionUtils.addAll(toSend, opsresults);
				}
			}
		}
	}

}
