/*
 * Tracks controller node ids by the process id that registered them and, once a process is gone,
 * reports each of its nodes as historical. RegisterNodeForPurging fills a per-process list.
 * MarkProcessDead, or a scan at the start of each run, moves that list into a pending list and
 * drops the process id. Run then empties the pending list and sends one request per node. The
 * static collections are shared by all callers and guarded by one lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using AlviRel.Agent.Communication;
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Coordinator.MachineAgent
{
  internal class HistoricalNodeUpdater : IAgentRunnable
  {
    /// <summary>
    /// A new LazyLogger is built on each access.
    /// </summary>
    private static ILogger Log => new LazyLogger("com.alvirel.HistoricalNodeUpdater");

    private static readonly object HisoricalNodesLock = new object();
    private static readonly List<long> HistoricalNodes = new List<long>();
    private static readonly Dictionary<int, IList<long>> NodesToMarkHistorical = new Dictionary<int, IList<long>>();

    public static void RegisterNodeForPurging(int processId, long nodeId)
    {
      if (Log.IsTraceEnabled)
      {
        Log.Trace($"Registering node {nodeId.ToString(CultureInfo.InvariantCulture)}, pid {processId.ToString(CultureInfo.InvariantCulture)} for marking historical on shutdown: ");
      }

      lock (HisoricalNodesLock)
      {
        if (!NodesToMarkHistorical.ContainsKey(processId))
        {
          NodesToMarkHistorical[processId] = new List<long>();
        }
        NodesToMarkHistorical[processId].Add(nodeId);
      }
    }

    public static void MarkProcessDead(int processId)
    {
      lock (HisoricalNodesLock)
      {
        IList<long> nodesOfProcess;
        // An unknown process id, or one already moved, does nothing. Removing the entry means each
        // node is queued only once.
        if (!NodesToMarkHistorical.TryGetValue(processId, out nodesOfProcess)) return;
        HistoricalNodes.AddRange(nodesOfProcess);
        NodesToMarkHistorical.Remove(processId);
      }
    }

    public void run()
    {
      var historicalNodesToCall = new List<long>();
      lock (HisoricalNodesLock)
      {
        // ScanForDeadNodes reads the dictionary and calls MarkProcessDead, which takes the same
        // lock again; C# locks are reentrant.
        ScanForDeadNodes();
        historicalNodesToCall.AddRange(HistoricalNodes);
        // The pending list is emptied under the lock, so requests are sent outside it and
        // registrations are not held up.
        HistoricalNodes.Clear();
      }

      foreach (var historicalNodeId in historicalNodesToCall)
      {
        try
        {
          var request = new MarkNodeHistoricalRequest(Log,
            CoordinatorService.Instance.ContollerCommunicator, AgentContext.MachineID, historicalNodeId.ToString(CultureInfo.InvariantCulture));
          var resp = request.sendRequest();
          // A failed request is only logged and its node id is not queued again.
          if (resp.isExceptionHappened() || resp.isStatusNotOk())
          {
            Log.Info($"Could not mark the node historical: {resp.getResponseBody()}");
          }
          else if (Log.IsTraceEnabled)
          {
            Log.Trace($"This node is marked historical: {resp.getResponseBody()}");
          }

          Thread.Sleep(100);
        }
        catch (Exception e)
        {
          Log.Info($"Could not mark the node {historicalNodeId} historical: {e}");
        }
      }
    }

    private static void ScanForDeadNodes()
    {
      // The keys are copied first, because MarkProcessDead removes entries during the loop.
      foreach (var processId in new List<int>(NodesToMarkHistorical.Keys))
      {
        try
        {
          var process = Process.GetProcessById(processId);
          if (process.HasExited)
          {
            MarkProcessDead(processId);
          }
        }
        catch (ArgumentException)
        {
          // Process.GetProcessById throws ArgumentException when no process has that id, so the
          // process counts as dead. Any other exception leaves the id registered for the next
          // scan.
          MarkProcessDead(processId);
        }
        catch (Exception)
        {
          // All right.
        }
      }
    }
  }
}
