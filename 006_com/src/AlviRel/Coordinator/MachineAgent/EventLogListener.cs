using System;
using System.Collections.Generic;
using System.Diagnostics;
using AlviRel.Log;

namespace AlviRel.Coordinator.MachineAgent
{
	/// <summary>
	/// Listens the suspicious entries written in the EventLogs.
	/// Main purpose to collect the events that are written inside the event logs by Microsoft when a process crashes.
	/// When a process crashed a log entry is written; therefore we collect them and want to add them in the 
	/// Machine Snapshot as crash reasons.
	/// - collects the suspicious entries written in the EventLogs,
	/// - gives the entries with required pid.
	/// </summary>
	internal class EventLogListener
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.EventLogListener");

		private readonly Dictionary<string, EventLog> _eventLogs;
		private readonly Dictionary<string, EventLogEntryType> _eventLevelsToSourceRules;
		private readonly EventLogEntryWrapperCollection _suspiciousEntries;

		private const int CLEAN_INTERVAL_MS = 60 * 1000;
		private EventLogEntryWrapperCollectionCleaner _cleaner;
		private global::com.alvirel.ee.util.spi.IAgentScheduledFuture _cleanerScheduler;

		public EventLogListener()
		{
			this._eventLogs = new Dictionary<string, EventLog>();
			this._eventLevelsToSourceRules = new Dictionary<string, EventLogEntryType>();
			this._suspiciousEntries = new EventLogEntryWrapperCollection();

			//init 
			this.AddEventLog("Application");
			// Names that do not exist are skipped with a warning, so the listener can end up
			// watching fewer logs than were requested.
			this.AddEventLog("System");

			//Microsoft considers "Application Error" as an error event type
			//However it is marked as a warning.
			this.AddEventLevelToSourceRule("Application Error", EventLogEntryType.Warning);

			//entries with source ".NET Runtime" should be monitored as Warning because .NET writes Crash reason with this type
			this.AddEventLevelToSourceRule(".NET Runtime", EventLogEntryType.Warning);

			//Windows Error Reporting is written with Information type
			this.AddEventLevelToSourceRule("Windows Error Reporting", EventLogEntryType.Information);

			//events that written when WAS (Windows Processes Activation Service) could not load the configuration of the process
			this.AddEventLevelToSourceRule("WAS", EventLogEntryType.Warning);

			//init small routines
			this.InitCleanerTask(CLEAN_INTERVAL_MS);
		}

		/// <summary>
		/// Adds EventLog with given name to listen.
		/// It checks if there is  a EventLog exists with the given name.
		/// If EventLog exists it records the name to be read. Otherwise it only logs the problem but skips.
		/// </summary>
		public void AddEventLog(string eventLogName)
		{
			try
			{
				if (!EventLog.Exists(eventLogName))
				{
					Log.Warn($"cannot find EventLog [{eventLogName}] on the local computer and will not be able to listen this log");
					return;
				}

				if (!this._eventLogs.ContainsKey(eventLogName))
				{
					this._eventLogs.Add(eventLogName, new EventLog(eventLogName));
					Log.Info($"added EventLog for listening: [{eventLogName}]");
				}
			}
			catch (Exception ex)
			{
				Log.Warn(ex, $"failed to add EventLog [{eventLogName}] for listening");
			}
		}

		/// <summary>
		/// Sets a group of rules to match the EventItem.
		/// Entries' sources are rule keys, entries types are the matching values.
		/// </summary>
		public void AddEventLevelToSourceRule(string eventSource, EventLogEntryType eventLevel)
		{
			if (!this._eventLevelsToSourceRules.ContainsKey(eventSource))
			{
				this._eventLevelsToSourceRules.Add(eventSource, eventLevel);
				Log.Info($"added a new rule for monitoring .NET crash events: [Level = {eventLevel}, Source = {eventSource}]");
			}
			else
			{
				Log.Info($"found already created rule for the [{eventSource}] event log source: match LEVEL = [{this._eventLevelsToSourceRules[eventSource]}]");
			}
		}

		/// <summary>
		/// Creates the cleaner of the oldest suspicious entries to keep the collection small.
		/// It removes all entries which are older than Clean Interval set inside.
		/// </summary>
		public void InitCleanerTask(int intervalMs)
		{
			this._cleaner = new EventLogEntryWrapperCollectionCleaner(this._suspiciousEntries);
			this._cleaner.OldCriteriaMs = intervalMs;
		}

		/// <summary>
		/// Starts listening according to capured rules.
		/// Attaches the delegate.
		/// </summary>
		public void Start()
		{
			foreach (string logName in this._eventLogs.Keys)
			{
				try
				{
					Log.Info($"starts listen EventLog: [{logName}]");
					var eventlog = this._eventLogs[logName];
					eventlog.EntryWritten += this.AnalyzeAndLogSuspiciousEntry;
					eventlog.EnableRaisingEvents = true;
				}
				catch (Exception ex)
				{
					Log.Warn(ex, $"Problem starting listener for EventLog {logName}");
				}
			}

			Log.Info($"schedules to clean entries older than [{TimeSpan.FromMilliseconds(CLEAN_INTERVAL_MS).TotalSeconds}] sec every [{TimeSpan.FromMilliseconds(CLEAN_INTERVAL_MS).TotalSeconds}] sec");
			this._cleanerScheduler = com.alvirel.ee.agent.configuration.impl.AgentSchedulerManager.getAgentGlobalScheduler()
				.scheduleAtFixedRate(this._cleaner, CLEAN_INTERVAL_MS, CLEAN_INTERVAL_MS, com.alvirel.ee.util.spi.AgentTimeUnit.MILLISECONDS);


		}

		/// <summary>
		/// Stops monitoring events in EventLogs.
		/// Detaches the delegate.
		/// </summary>
		public void Stop()
		{
			foreach (string logName in this._eventLogs.Keys)
			{
				var eventlog = this._eventLogs[logName];

				//This Detach happens only to stop listing then exits the process
				eventlog.EntryWritten -= this.AnalyzeAndLogSuspiciousEntry;

				eventlog.EnableRaisingEvents = false;
				Log.Info($"stops listen EventLog: [{logName}]");
			}

			//stops cleaner scheduler as not necessory anymore
			if (this._cleanerScheduler != null && !this._cleanerScheduler.isCancelled())
			{
				this._cleanerScheduler.cancel(true);
				Log.Info("stops scheduler to clean old entries");
			}
		}

		/// <summary>
		/// Stores the EventLog entry wrapper object in a special collection among 
		/// the suspicious entries that are already identified.
		/// </summary>
		private void AnalyzeAndLogSuspiciousEntry(object sender, EntryWrittenEventArgs e)
		{
			// This runs on EventLog's notification thread, so every failure is caught here to keep
			// the listener alive.
			try
			{
				if (this.IsEntrySuspicious(e.Entry))
				{
					string logName = String.Empty;
					try
					{
						//EventLog class contains Log property.
						var propertyInfo = sender.GetType().GetProperty("Log");
						logName = (string)propertyInfo.GetValue(sender, null);
					}
					catch (Exception ex)
					{
						Log.Info(ex, $"cannot get the Log name for the suspicious EventLog entry {e.Entry.InstanceId}");
					}

					EventLogEntryWrapper entry = new EventLogEntryWrapper(e.Entry, logName);

					//if entry is identified as suspicious by went to the method it should be added to the colection
					//inside if entry has PID it will be stored in a special inner collection of the main collection
					//otherwise it will be stored in the another inner collection
					int pid = 0;
					// Entries without a PID are kept apart until GetEntries links them to a PID.
					if (EventLogEntryParseUtils.TryGetPidFromEntry(entry.Entry, ref pid))
					{
						this._suspiciousEntries.AddEntry(entry, pid);
					}
					else
					{
						this._suspiciousEntries.AddEntry(entry);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Warn(ex, $"failed to analyze or save a new entry written in the EventLog");
			}
		}

		/// <summary>
		/// Checks if given EventLog entry is suspicious according to stored rules.
		/// </summary>
		private bool IsEntrySuspicious(EventLogEntry entry)
		{
			// EventLogEntryType values grow from Error (1) to Warning (2) to Information (4), so
			// "<=" matches the rule's level and anything more severe. A Warning rule therefore
			// also catches Errors.
			var result = false;
			if (this._eventLevelsToSourceRules.ContainsKey(entry.Source) &&
				entry.EntryType <= this._eventLevelsToSourceRules[entry.Source])
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Returns the array of the suspicious entries according to given PID.
		/// </summary>
		public EventLogEntryWrapper[] GetEventLogEntriesForPid(int pid)
		{
			return this._suspiciousEntries.GetEntries(pid);
		}
	}
}
