/*
 * Drives the snapshot pipeline on timers: submit hands snapshots to the snapshot queue and ready
 * segments and process snapshots to the segment queue, and a fixed-rate report task drains the
 * snapshot queue into the segment queue and then sends or discards the segment queue. A second
 * fixed-rate task resets the segment queue's byte count every minute. reportLock keeps a timed
 * report, the shutdown report and a rescheduling from running at the same time.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
	/// <summary>
	/// Reports snapshots: takes finished snapshots, stall segments and process snapshots, and every
	/// reportingFrequencyInMillis moves the snapshots to the segment queue and sends the queue to
	/// the controller. The segment queue's size count is reset every minute. The
	/// snapshot-data-request property turns the sending off and on.
	/// </summary>
	public class RequestSegmentDataReporter : IServicePropertyListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.RequestSegmentDataReporter");

		public const int DEFAULT_REPORTING_FREQUENCY_IN_MILLIS = 10000;
		private const long QUEUE_SIZE_RESET_INTERVAL_MILLIS = 60000;
		private const string SNAPSHOT_DATA_REQUEST_PROPERTY = "snapshot-data-request";

		private readonly IAgentSchedulerManager schedulerManager;
		private readonly RequestSegmentDataQueue rsdQueue;
		private readonly SnapshotQueue snapshotQueue;
		private readonly object reportLock = new object();

		private volatile int reportingFrequencyInMillis = DEFAULT_REPORTING_FREQUENCY_IN_MILLIS;
		private volatile bool enabled = true;
		/// <summary>
		/// Set from the snapshot-data-request property; when false, report still drains the
		/// snapshot queue but then clears the segment queue instead of sending.
		/// </summary>
		private volatile bool sendingEnabled = true;
		private IAgentScheduledFuture reportingFuture;

		public RequestSegmentDataReporter(IAgentSchedulerManager schedulerManager, RequestSegmentDataQueue rsdQueue, SnapshotQueue snapshotQueue)
		{
			this.schedulerManager = schedulerManager;
			this.rsdQueue = rsdQueue;
			this.snapshotQueue = snapshotQueue;
			// The reset task is scheduled only here, at a fixed minute; only the reporting task
			// follows frequency changes.
			schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(new RequestSegmentDataUtils.QueueSizeResetTask(rsdQueue), QUEUE_SIZE_RESET_INTERVAL_MILLIS, QUEUE_SIZE_RESET_INTERVAL_MILLIS, AgentTimeUnit.MILLISECONDS);
			scheduleReporting();
		}

		private void scheduleReporting()
		{
			lock (reportLock)
			{
				if (reportingFuture != null)
				{
					// The old task is cancelled before the new one is scheduled, so only one
					// report task runs; the first run at the new frequency comes one full period
					// later.
					reportingFuture.cancel(false);
				}
				reportingFuture = schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(new ReportTask(this), reportingFrequencyInMillis, reportingFrequencyInMillis, AgentTimeUnit.MILLISECONDS);
			}
		}

		public virtual void submit(Snapshot snapshot)
		{
			// While disabled the snapshot is dropped without a log line; the debug line is only
			// for a refusal by the snapshot queue.
			if (enabled && !snapshotQueue.add(snapshot))
			{
				logger.Debug($"Not reporting {snapshot}: reporting of data is stopped");
			}
		}

		public virtual void submit(RequestSegmentData rsd)
		{
			if (enabled)
			{
				rsdQueue.add(rsd);
			}
		}

		public virtual void submit(ProcessSnapshotData processSnapshot)
		{
			if (enabled)
			{
				rsdQueue.add(processSnapshot);
			}
		}

		public virtual void enable()
		{
			enabled = true;
		}

		/// <summary>
		/// Snapshots submitted while disabled are dropped, and so are those still queued.
		/// </summary>
		public virtual void disable()
		{
			enabled = false;
			snapshotQueue.clear();
		}

		public virtual bool isQueueLimitReached()
		{
			return rsdQueue.isQueueLimitReached();
		}

		public virtual long getQueueByteSize()
		{
			return rsdQueue.getQueueByteSize();
		}

		public virtual int getReportingFrequencyInMillis()
		{
			return reportingFrequencyInMillis;
		}

		public virtual void setReportingFrequencyInMillis(int reportingFrequencyInMillis)
		{
			// Zero, negative and unchanged values are ignored, so the task is rescheduled only on
			// a real change.
			if (reportingFrequencyInMillis <= 0 || reportingFrequencyInMillis == this.reportingFrequencyInMillis)
			{
				return;
			}
			this.reportingFrequencyInMillis = reportingFrequencyInMillis;
			scheduleReporting();
		}

		/// <summary>
		/// Sends what is left at shutdown, on the caller's thread.
		/// </summary>
		public virtual void processRemainingSnapshotsAndSend()
		{
			// Goes through report, so it waits for a timed run in progress and still honours
			// sendingEnabled.
			report();
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			if (SNAPSHOT_DATA_REQUEST_PROPERTY.Equals(propertyName) && newPropertyValue != null)
			{
				// Convert.ToBoolean takes only true or false in any letter case and throws
				// FormatException on other text; a null value was already ignored above.
				sendingEnabled = Convert.ToBoolean(newPropertyValue);
				logger.Info($"Sending snapshot data to the controller [{sendingEnabled}]");
			}
		}

		private void report()
		{
			lock (reportLock)
			{
				try
				{
					// Drained first so its snapshots reach the segment queue in the same run that
					// sends it.
					snapshotQueue.processAll();
					if (sendingEnabled)
					{
						rsdQueue.send();
					}
					else
					{
						rsdQueue.clear();
					}
				}
				catch (Exception e)
				{
					// Errors are logged and kept inside report, so they do not reach the scheduler
					// that runs the task.
					logger.Warn(e, "Error reporting snapshots");
				}
			}
		}

		private class ReportTask : IAgentRunnable
		{
			private readonly RequestSegmentDataReporter reporter;

			internal ReportTask(RequestSegmentDataReporter reporter)
			{
				this.reporter = reporter;
			}

			public virtual void run()
			{
				reporter.report();
			}
		}
	}
}
