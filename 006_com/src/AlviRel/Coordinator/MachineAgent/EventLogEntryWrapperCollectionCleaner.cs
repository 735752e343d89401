using System;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Coordinator.MachineAgent
{
  /// <summary>
  /// Class to clean up entries that we have already passed to Controller/Miner
  /// </summary>
  internal class EventLogEntryWrapperCollectionCleaner : IAgentRunnable
  {
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.EventLogEntryWrapperCollectionCleaner");
    private readonly EventLogEntryWrapperCollection _evntLogEntryWrapperCollection;
    /// <summary>
    /// Age limit in milliseconds; the default 1000 * 60 is one minute, so entries collected more
    /// than 60 seconds ago are dropped.
    /// </summary>
    private int _oldCriteriaMs = 1000 * 60; // default value

    public EventLogEntryWrapperCollectionCleaner(EventLogEntryWrapperCollection evntLogEntryWrapperCollection)
    {
      _evntLogEntryWrapperCollection = evntLogEntryWrapperCollection;
    }

    /// <summary>
    /// Entries collected before that timespan will be removed
    /// </summary>
    public int OldCriteriaMs
    {
      get { return _oldCriteriaMs; }
      set { _oldCriteriaMs = value; }
    }

    void IAgentRunnable.run()
    {
      try
      {
        // A true result means something was removed, so the trace fires only when a pass actually
        // deleted entries.
        if (_evntLogEntryWrapperCollection.RemoveEntriesOlderThan(_oldCriteriaMs))
        {
          Log.Trace($"removed entries older than [{TimeSpan.FromMilliseconds(_oldCriteriaMs).TotalSeconds}] sec");
        }
      }
      catch (Exception e)
      {
        // Any failure is logged and swallowed so one bad pass does not stop later scheduled runs.
        Log.Warn(e, "failed to clean old events from EventLog entry wrappers collection");
      }
    }


  }
}
