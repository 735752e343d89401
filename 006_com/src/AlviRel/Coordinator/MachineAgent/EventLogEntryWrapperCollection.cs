using System.Collections.Generic;
using com.alvirel.ee.util.clock;

namespace AlviRel.Coordinator.MachineAgent
{
	/// <summary>
	/// Main object to store EventLog entries that were captured as suspicious.
	/// It is a dictionary to the collections of entries as the key is the PID, value is the list of entries.
	/// Also there is the list of entries without specific PIDs.
	/// Later it dynamically assigns these entries with PIDs based on the time generated and depends on PID.
	/// </summary>
	internal class EventLogEntryWrapperCollection
	{
		private readonly Dictionary<int, List<EventLogEntryWrapper>> _entriesWithPid;
		private readonly List<EventLogEntryWrapper> _entriesWithoutPid;

		/// <summary>
		/// One lock guards both collections, because the event thread, the cleaner and readers all
		/// change them.
		/// </summary>
		private readonly object _lockObject = new object();

		public EventLogEntryWrapperCollection()
		{
			this._entriesWithPid = new Dictionary<int, List<EventLogEntryWrapper>>();
			this._entriesWithoutPid = new List<EventLogEntryWrapper>();
		}

		/// <summary>
		/// Adds a new entry without specific PID into the collection.
		/// </summary>
		public void AddEntry(EventLogEntryWrapper entry)
		{
			lock (this._lockObject)
			{
				this._entriesWithoutPid.Add(entry);
			}
		}

		/// <summary>
		/// Adds a new entry with specific PID. 
		/// Creates a line for the PID if the collection doesn't have it yet.
		/// Adds it in the list of entries.
		/// </summary>
		public void AddEntry(EventLogEntryWrapper entry, int pid)
		{
			lock (this._lockObject)
			{
				if (!this._entriesWithPid.ContainsKey(pid))
				{
					this._entriesWithPid.Add(pid, new List<EventLogEntryWrapper>());
				}

				this._entriesWithPid[pid].Add(entry);
			}
		}

		/// <summary>
		/// Returns the array of the entries as follows:
		/// - entries with PID
		/// - entries without PID but related to the entries with PID
		/// </summary>
		public EventLogEntryWrapper[] GetEntries(int pid)
		{
			lock (this._lockObject)
			{
				if (this._entriesWithPid.ContainsKey(pid))
				{

					if (this._entriesWithoutPid.Count > 0)
					{
						var entries = new Stack<EventLogEntryWrapper>(this._entriesWithPid[pid]);
						while (entries.Count > 0)
						{
							EventLogEntryWrapper entry = entries.Pop();


							//Checking entries without PID that happen in a short period. 
							//Assigns the related ones (the same source, level, etc.) with the current PID.
							for (int i = this._entriesWithoutPid.Count - 1; i >= 0; i--)
							{
								if (EventLogEntryParseUtils.IsEventLogEntriesRelated(entry.Entry
																					, this._entriesWithoutPid[i].Entry))
								{
									this._entriesWithPid[pid].Add(this._entriesWithoutPid[i]);
									entries.Push(this._entriesWithoutPid[i]);
									this._entriesWithoutPid.RemoveAt(i);
								}
							}

							if (this._entriesWithoutPid.Count == 0)
							{
								break;
							}
						}
					}

					return this._entriesWithPid[pid].ToArray();
				}
			}
			return new EventLogEntryWrapper[0];
		}

		/// <summary>
		/// Removes all the entries that were generated a certain time ago (or older).
		/// </summary>
		public bool RemoveEntriesOlderThan(int milliseconds)
		{
			bool removedAnything = false;
			lock (this._lockObject)
			{
				//list part 
				for (int i = this._entriesWithoutPid.Count - 1; i >= 0; i--)
				{
					if (this._entriesWithoutPid[i].IsOlderByMs(milliseconds))
					{
						this._entriesWithoutPid.RemoveAt(i);
						removedAnything = true;
					}
				}

				//dictionary part
				if (this._entriesWithPid.Count > 0)
				{
					// Keys are collected first and removed after the loop, because removing from a
					// Dictionary while enumerating it throws.
					var keysToRemove = new List<int>();
					foreach (int pid in this._entriesWithPid.Keys)
					{
						var entriesPerPid = this._entriesWithPid[pid];
						for (int i = entriesPerPid.Count - 1; i >= 0; i--)
						{
							if (entriesPerPid[i].IsOlderByMs(milliseconds))
							{
								entriesPerPid.RemoveAt(i);
								removedAnything = true;
							}
						}
					  
						if (entriesPerPid.Count == 0) // removes a list if there is nothing left
						{
							keysToRemove.Add(pid);
						}
					}

					//removes a list if there is nothing left
					foreach (int pid in keysToRemove)
					{
						this._entriesWithPid.Remove(pid);
					}
				}
			}

			return removedAnything;
		}
	}
}
