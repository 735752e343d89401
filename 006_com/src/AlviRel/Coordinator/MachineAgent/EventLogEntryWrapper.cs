using System;
using System.Diagnostics;
using com.alvirel.ee.util.clock;

namespace AlviRel.Coordinator.MachineAgent
{
	/// <summary>
	/// Wrapper for the EventLogEntry is used to add an object specific functionality.
	/// It covers all properties the original object has.
	/// To keep compatibilty it has a method to access to the original object directly.
	/// </summary>
	internal class EventLogEntryWrapper
	{
		/// <summary>
		/// This field is public, static and mutable. Every getter below falls back to this value,
		/// so changing it changes every fallback at once.
		/// </summary>
		public static string NOT_FOUND_DATA_MESSAGE = String.Empty;

		private readonly EventLogEntry _entry;
		private readonly string _logName;
		private readonly long _wrapperTimeGenerated;

		public EventLogEntryWrapper(EventLogEntry entry, string logName)
		{
			this._entry = entry;
			this._logName = logName;
			// Age is measured from when the wrapper was created, not from the entry's
			// TimeGenerated.
			this._wrapperTimeGenerated = ClockUtils.getCurrentTime();
		}

		/// <summary>
		/// Checks if this entry older than given milliseconds.
		/// </summary>
		public bool IsOlderByMs(int milliseconds)
		{
			long currentTime = ClockUtils.getCurrentTime();
			return this._wrapperTimeGenerated + milliseconds < currentTime;
		}

		public EventLogEntry Entry => this._entry;

		public string LogName => this._logName;

		/// <summary>
		/// Returns the application which wrote entry in the event log.
		/// In case if problem safely returns empty string.
		/// </summary>
		public string Source
		{
			get
			{
				try
				{
					return this._entry.Source;
				}
				catch
				{
					return NOT_FOUND_DATA_MESSAGE;
				}
			}
		}

		/// <summary>
		/// Returns the entry explanation id.
		/// (InstanceId does not contain EventId, EventId contains only last 4 bytes of InstanceId and erases 2 most important bits used in Windows for messages strings.)msdn
		/// In case if problem safely returns empty string.
		/// </summary>
		public string EventId
		{
			get
			{
				try
				{
					// The mask keeps the low 30 bits, which removes the two top severity bits. For
					// example, 0xC0000401 gives 0x401, which is 1025.
					long eventId = this._entry.InstanceId & 0x3FFFFFFF; //(0x3FFFFFFF - bitmask for the last 30 bits)
					return eventId.ToString();
				}
				catch
				{
					return NOT_FOUND_DATA_MESSAGE;
				}
			}
		}

		/// <summary>
		/// Returns the type of event written in EventLog: 
		/// - Information
		/// - Warning
		/// - Error
		/// - SuccessAudit
		/// - FailureAudit
		/// In case if problem safely returns empty string.
		/// </summary>
		public string Level
		{
			get
			{
				try
				{
					var type = this._entry.EntryType;
					return type.ToString();
				}
				catch
				{
					return NOT_FOUND_DATA_MESSAGE;
				}
			}
		}

		/// <summary>
		/// Returns the name of the machine where event entry was written. 
		/// In case if problem safely returns empty string.
		/// </summary>
		public string MachineName
		{
			get
			{
				try
				{
					return this._entry.MachineName;
				}
				catch
				{
					return NOT_FOUND_DATA_MESSAGE;
				}
			}
		}

		/// <summary>
		/// Returns the entry message description. 
		/// In case if problem safely returns empty string.
		/// </summary>
		public string Message
		{
			get
			{
				try
				{
					return this._entry.Message;
				}
				catch
				{
					return NOT_FOUND_DATA_MESSAGE;
				}
			}
		}

		/// <summary>
		/// Returns the time when event entry was written.
		/// If there is any problem returns the minimal available DateTime object.
		/// </summary>
		public DateTime TimeGenerated
		{
			get
			{
				try
				{
					return this._entry.TimeGenerated;
				}
				catch
				{
					// The fallback is default(DateTime), which is 01/01/0001, so callers can tell
					// that the time was not available.
					return new DateTime();
				}
			}
		}
	}
}
