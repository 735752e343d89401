using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.configuration.impl;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/**
	 * This class is used to provide error reporting for orphaned CRCs
	 */
	public class CRCErrorReporter : IAgentRunnable
	{
		/// <summary>
		/// Milliseconds, so a report goes out about one minute after the first deletion in a
		/// reporting window.
		/// </summary>
		private const long ORPHANED_CRC_REPORT_FREQUENCY = 60 * 1000;
		/// <summary>
		/// Only the first 50 descriptions per window are kept, while numOrphanedCRCsDeleted still
		/// counts every deletion, so the event message can show a larger number than the listed
		/// entries.
		/// </summary>
		private const int MAX_CRC_STRINGS_TO_KEEP = 50;
		private long timeOfNextErrorReport;
		private int numOrphanedCRCsDeleted;	
		private bool scheduledToRun;
		
		// holds the strings for CRCs that have been dliminated since the last error report
		private readonly IList<string> purgedCRCStrings;

	    internal CRCErrorReporter()
		{
			purgedCRCStrings = new List<string>();
		}
		
		/**
		 * Synchronously handle a call back from the CRC when orphan CRC deletion occurs
		 * @param purgedCRC the CRC that was purged
		 * @param purgeRequest the CRCPurgeRequest if any
		 * @param reason what caused this CRC to be purged
		 */
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal virtual void synchronizedCRCDeleted(CurrentRequestContext purgedCRC, CRCPurgeRequest purgeRequest, CurrentRequestContext.PurgeReason? reason)
		{
			numOrphanedCRCsDeleted++;
			if (purgedCRCStrings.Count < MAX_CRC_STRINGS_TO_KEEP)
			{
				// Uses reason.Value, so a null reason throws here; the purge request's stored text
				// is preferred over the live CRC's ToString.
				purgedCRCStrings.Add($"Reason: {EnumHelper.getName<CurrentRequestContext.PurgeReason>((int)reason.Value, reason)}   CRC: {(purgeRequest != null ? purgeRequest.getCrcToStringValue() : purgedCRC.ToString())}");
			}
			// Only the first deletion in a window sets the deadline; later deletions do not push
			// it back.
			if (timeOfNextErrorReport == 0)
			{
				timeOfNextErrorReport = ClockUtils.getCurrentTime() + ORPHANED_CRC_REPORT_FREQUENCY;
			}
			scheduleIfNecessary();
		}
		
		/**
		 * Implement Runnable interface. Will send out orphaned CRC error metadata if the next send time has passed
		 */
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void run()
		{
			// Cleared before checking so that scheduleIfNecessary can queue another run when the
			// deadline has not passed yet.
			scheduledToRun = false;
			if (timeOfNextErrorReport != 0 && timeOfNextErrorReport <= ClockUtils.getCurrentTime())
			{
				sendOrphanedCRCError();
			}
			else
			{
				scheduleIfNecessary();
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void sendOrphanedCRCError()
		{
			ADMap<string, string> properties = new ADHashMap<string, string>(purgedCRCStrings.Count);
			int crcNum = 0;
			foreach(string crcProperty in purgedCRCStrings) {
				// Keys start at CRC1 and follow insertion order, for example three entries give
				// CRC1, CRC2, CRC3.
				String key = "CRC" + Convert.ToString(++crcNum);
				properties.put(key, crcProperty );
			}
			purgedCRCStrings.Clear();
			
			AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.WARN, EventType.AGENT_EVENT, properties, Convert.ToString(numOrphanedCRCsDeleted) + " orphaned CRCs have been deleted");
			eventData.setSubType("Orphaned CRC Deleted");
			AgentEventChannel.sendAgentEvent(eventData);
			
			//reset the state so we only fire the info once
			timeOfNextErrorReport = 0;
			numOrphanedCRCsDeleted = 0;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private void scheduleIfNecessary()
		{
			// At most one run is queued at a time; if no global scheduler exists nothing is queued
			// and the flag stays false so a later deletion retries.
			if (!scheduledToRun && timeOfNextErrorReport > 0)
			{
				IAgentScheduledThreadPoolExecutor agentGlobalScheduler = AgentSchedulerManager.getAgentGlobalScheduler();
				if (agentGlobalScheduler != null)
				{
					long currentTime = ClockUtils.getCurrentTime();
					long delay = timeOfNextErrorReport - currentTime;
					// A deadline already in the past is run immediately instead of with a negative
					// delay.
					if (delay < 0)
					{
						delay = 0;
					}
					agentGlobalScheduler.schedule(this, delay, AgentTimeUnit.MILLISECONDS);
				    scheduledToRun = true;
				}
			}
		}
	}
}
