using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace AlviRel.Coordinator.MachineAgent
{
  /// <summary>
  /// Log entries parse utils.
  /// </summary>
  public static class EventLogEntryParseUtils
  {
    private static readonly Regex PidInEntryCompiledRegex =
      new Regex(PidInEntryPattern, RegexOptions.Compiled);

    private static readonly Regex TimestampInEntryCompiledRegex =
      new Regex(TimestampInEntryPattern, RegexOptions.Compiled);

    /// <summary>
    /// The class allows hex digits and 'x', so "0x1A2B" is captured whole; \D* skips separators
    /// such as ": " but also stops at the first digit.
    /// </summary>
    private const string PidInEntryPattern = @"process id\D*([0-9a-fxA-FX]*)";
    /// <summary>
    /// Group 1 takes an optional 0x prefix apart, so group 2 holds only the hex digits that are
    /// compared between entries.
    /// </summary>
    private const string TimestampInEntryPattern = @"time stamp\D*(0[xX])?([0-9a-fA-F]*)";

    /// <returns>False if pid wasn't pased from entry</returns>
    public static bool TryGetPidFromEntry(EventLogEntry entry, ref int pid)
    {
      var foundPid = false;
      if (PidInEntryCompiledRegex.IsMatch(entry.Message))
      {
        var pidLine = PidInEntryCompiledRegex.Match(entry.Message).Groups[1].Value;
        // Decimal parse is tried first, so a value like "1234" is read as decimal 1234, not hex
        // 0x1234.
        foundPid = Int32.TryParse(pidLine, out pid);
        if (!foundPid)
        {
          try
          {
            // Convert.ToInt32 with base 16 accepts an optional 0x prefix, so "0x1A2B" gives 6699;
            // a failure such as an empty capture leaves foundPid false.
            pid = Convert.ToInt32(pidLine, 16);
            foundPid = true;
          }
          catch (Exception)
          {
            // do nothing
          }
        }
      }
      return foundPid;
    }

    /// <summary>
    /// Crude way to identify that 2 log entries are related to one process
    /// The entries doesn't provide us precise and reliable way. So we are
    /// interested in timestamps in them.
    /// </summary>
    public static bool IsEventLogEntriesRelated(EventLogEntry entry1, EventLogEntry entry2)
    {
      // Checked in both directions, since only one of the two messages may carry timestamps.
      var eventsRelated = FindTimestampsOfEventLogEntryInAnother(entry1, entry2);
      if (eventsRelated == false)
      {
        eventsRelated = FindTimestampsOfEventLogEntryInAnother(entry2, entry1);
      }
      return eventsRelated;
    }

    /// <summary>
    /// Function checks weather log entry have timestamps, if yes, search for each
    /// timestamp in another EventEntry and returns true, if found.
    ///
    /// Not the best way, but it seems like this is the strongest possible assumption,
    /// that 2 logs triggered by one problem.
    /// </summary>
    public static bool FindTimestampsOfEventLogEntryInAnother(EventLogEntry entryFrom, EventLogEntry entryTo)
    {
      var eventsRelated = false;
      if (TimestampInEntryCompiledRegex.IsMatch(entryFrom.Message))
      {
        var timestamps = new List<string>();
        var entryMessageFrom = entryFrom.Message;
        var entryMessageTo = entryTo.Message;

        var match = TimestampInEntryCompiledRegex.Matches(entryMessageFrom);
        // Every timestamp in the source message must appear in the target; an empty capture always
        // matches through Contains.
        foreach (Match timestamp in match)
        {
          timestamps.Add(timestamp.Groups[2].Value);
        }

        eventsRelated = IsStringContainsAllStringsInList(entryMessageTo, timestamps);
      }
      return eventsRelated;
    }

    private static bool IsStringContainsAllStringsInList(string str, List<string> strs)
    {
      foreach (var subStr in strs)
      {
        // Plain substring search, so a short timestamp can match inside a longer unrelated number.
        if (!str.Contains(subStr))
        {
          return false;
        }
      }
      return true;
    }
  }
}
