/*
 * Keeps at most one DiagnosticRequestCaptureSession per business transaction ID in a map, plus a
 * second map of quiet-time start times per ID. startDiagnosticSession turns a
 * SnapshotCollectionConfig into a configured session and registers it. Each evaluateActiveSessions
 * call moves sessions that reached their total or duration into quiet time and resets the
 * per-minute counters of the rest. evaluateQuietTimes ends quiet times older than the filtering
 * config's SLA quiet time. Session start and stop also send debug snapshot events when listeners
 * exist.
 */
using System;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.sla.session
{
    public class DiagnosticSessionHolder
    {
	    private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.snapshot.DiagnosticSessionHolder");

        private readonly CallGraphFilteringConfig filteringConfig;
	    /// <summary>
	    /// put replaces any earlier session stored under the same ID.
	    /// </summary>
	    private readonly ADConcurrentHashMap<long?, DiagnosticRequestCaptureSession> btDiagnosticSessions = new ADConcurrentHashMap<long?, DiagnosticRequestCaptureSession>();
        /// <summary>
        /// Values are quiet-time start clock values; isInQuietTime only checks whether a key is
        /// present.
        /// </summary>
        private readonly ADConcurrentHashMap<long?, ADLong> btQuietTimeStartTimes = new ADConcurrentHashMap<long?, ADLong>();
	    private IAgentAtomicInteger maxConcurrentDiagSess = new AgentAtomicIntegerImpl(2);
	    /// <summary>
	    /// Raised in addDiagnosticSession and lowered in removeDiagnosticSession.
	    /// </summary>
	    private volatile int numberOfActiveDiagnosticSessions = 0;

	    public DiagnosticSessionHolder(CallGraphFilteringConfig filteringConfig)
	    {
		    this.filteringConfig = filteringConfig;
	    }

	    public virtual int getMaxConcurrentDiagSess()
	    {
		    return maxConcurrentDiagSess.get();
	    }

	    public virtual void setMaxConcurrentDiagSess(int maxConcurrentDiagSess)
	    {
		    this.maxConcurrentDiagSess.set(maxConcurrentDiagSess);
	    }

	    /// <summary>
	    /// Uses a strict &gt;, so with a maximum of 2 this reports maxed out only once 3 sessions
	    /// are active.
	    /// </summary>
	    public virtual bool isConcurrentDiagnosticSessionMaxedOut()
	    {
		    return numberOfActiveDiagnosticSessions > getMaxConcurrentDiagSess();
        }

        public virtual bool hasActiveSession(long btID)
        {
		    return btDiagnosticSessions.containsKey(btID);
	    }

	    public virtual DiagnosticRequestCaptureSession getActiveSession(long btID)
	    {
		    return btDiagnosticSessions.get(btID);
	    }

	    public virtual bool isInQuietTime(long btID)
	    {
		    return btQuietTimeStartTimes.containsKey(btID);
	    }


	    public virtual void startDiagnosticSession(SnapshotPolicy? policy, AgentBusinessTransaction agentBT, System.String summaryMessage, SnapshotCollectionConfig collectionConfig, String diagnosticSessionId)
	    {
		    DiagnosticRequestCaptureSession session = new DiagnosticRequestCaptureSession(policy, agentBT, collectionConfig.collectOutliersOnly(), diagnosticSessionId);

		    // Minutes become milliseconds in int arithmetic. For example, 10 minutes gives 600000,
		    // and the product stays in int range only up to 35791 minutes.
		    session.setMaxSessionDurationMillis(collectionConfig.getDurationInMins() * 60 * 1000);
		    // The config's maxAttemptsPerMin becomes the session's per-minute collection limit,
		    // and maxCollections below becomes its total.
		    session.setPerMinuteCollectionLimit(collectionConfig.getMaxAttemptsPerMin());
		    session.setPerMinuteMaxAttemptsForOutliers(collectionConfig.getMaxAttemptsPerMinForOutliers());
		    session.setSnapshotPolicy(policy);
		    session.setSummaryMessage(summaryMessage);
		    session.setTotalCapturesNeeded(collectionConfig.getMaxCollections());
		    session.setDiagnosticSessionId(diagnosticSessionId);


		    // The session enters the map only after its limits are set; a session left at its zero
		    // defaults would refuse every snapshot.
		    addDiagnosticSession(agentBT, session);
	    }

	    private void addDiagnosticSession(AgentBusinessTransaction agentBT, DiagnosticRequestCaptureSession newCaptureSession)
	    {
		    btDiagnosticSessions.put(agentBT.getId(), newCaptureSession);
		    numberOfActiveDiagnosticSessions++;

		    // Event building and sending are wrapped so that any exception is logged and the
		    // session stays registered.
		    if (AgentDebugEventSender.hasSnapshotListeners)
		    {
			    try
			    {
				    AgentDebugSnapshotEvent @event = new AgentDebugSnapshotEvent("diagnostic_session_started");
				    @event.setBusinessTransaction(agentBT.toDTO());
				    @event.setDiagSessionGuid(newCaptureSession.getDiagnosticSessionId());
				    AgentDebugEventSender.getInstance().onEvent(@event);
			    }
			    catch (Exception e)
			    {
				    logger.Error(e, e.ToString());
			    }
		    }
	    }


	    /// <summary>
	    /// A session ends when its collection count reaches the total or its age reaches the
	    /// duration. For example, a 5-minute session started at t ends on the first call at or
	    /// after t + 300000, even with captures still needed.
	    /// </summary>
	    public virtual void evaluateActiveSessions()
	    {
		    long now = ClockUtils.getCurrentTime();
		    //iterate over all sessions, look for sessions that are full or expired.
		    ADIterator<long?> itr = btDiagnosticSessions.keySetIterator();

		    while (itr.hasNext())
		    {
			    long keyBT = itr.next().Value;
			    DiagnosticRequestCaptureSession captureSession = btDiagnosticSessions.get(keyBT);

                // Covers a key whose session is gone by the time it is looked up.
                if (captureSession != null) {

				    long durationMillis = now - captureSession.getStartTime();
				    //we found one to remove
				    if (captureSession.getCurrentCollectionCount() >= captureSession.getTotalCapturesNeeded() || durationMillis >= captureSession.getMaxSessionDurationMillis())
				    {
					    if (logger.IsDebugEnabled)
					    {
						    logger.Debug("removing BT [" + keyBT + "] from current snapshot collection bucket at " + ClockUtilsHelper.getDateFromLong(now) + "]");
					    }
					    //remove from map
					    removeDiagnosticSession(keyBT);
					    //place in quiet bucket
					    if (logger.IsDebugEnabled)
					    {
						    logger.Debug("Going into quiet time for BT[" + keyBT + "] at [" + ClockUtilsHelper.getDateFromLong(now) + "]");
					    }
					    // Quiet time starts at the same now used for the expiry test.
					    btQuietTimeStartTimes.put(keyBT, new ADLong(now));
                        if (logger.IsDebugEnabled)
                        {
                            logger.Debug("Put into quiet times...." + ClockUtilsHelper.getDateFromLong(now) + "-" + keyBT);
                        }
				    }
                else
                {
						    //we can reset the per min attempts here since we know this session is still valid. The reason for this is
						    //that the min check is so granular that we would never pick a second snap for any limit less than 60 per min. It creates
						    //a burst at the very beginning. We quickly run through all the outliers and exceed the max per min, it then waits for
					    //it to be restarted. We want to keep this bucket open longer than a min and control the outlier attempts that way.
					    captureSession.resetPerMinuteAttemptsCounter();
				    }
			    }
		    }
	    }

	    private void removeDiagnosticSession(long btID)
	    {
		    DiagnosticRequestCaptureSession session = btDiagnosticSessions.remove(btID);
		    numberOfActiveDiagnosticSessions--;

		    if (AgentDebugEventSender.hasSnapshotListeners)
		    {
			    try
			    {
				    AgentDebugSnapshotEvent @event = new AgentDebugSnapshotEvent("diagnostic_session_stopped");
				    @event.setBusinessTransaction(session.getBusinessTransaction().toDTO());
				    @event.setDiagSessionGuid(session.getDiagnosticSessionId());
                    @event.setEventObject("captured " + session.getCurrentCollectionCount().ToString() + " of requied " + session.getTotalCapturesNeeded().ToString());
				    AgentDebugEventSender.getInstance().onEvent(@event);
			    }
			    catch (Exception e)
			    {
				    logger.Error(e, e.ToString());
			    }
		    }
	    }

		/// <summary>
		/// Quiet time is in minutes and the test is strict. With 30 minutes, an entry started at t
		/// is removed on the first call where now - t exceeds 1800000.
		/// </summary>
		public virtual void evaluateQuietTimes()
		{
			long now = ClockUtils.getCurrentTime();
			ADIterator<long?> itr = btQuietTimeStartTimes.keySetIterator();

			while (itr.hasNext())
			{
				long keyBT = itr.next().Value;
				long quietTimeStartTime = btQuietTimeStartTimes.get(keyBT).get().Value;

				if (now - quietTimeStartTime > filteringConfig.getSlaQuietTime() * 60 * 1000)
				{
					btQuietTimeStartTimes.remove(keyBT);
				}
			}
		}

		/**
		 * Given a snapshotpolicy enabled check to see if this bt based snapshot has one enable
		 * @return
		 */
		public virtual bool isDiagnosticSessionEnabledForBT(long btID)
	    {
		    // Convert.ToInt64 leaves the long unchanged; the result is true only when a non-null
		    // session is stored under the ID.
		    return btDiagnosticSessions.get(Convert.ToInt64(btID)) != null;
	    }
	}
}
