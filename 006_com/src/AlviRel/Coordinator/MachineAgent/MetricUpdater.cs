/*
 * Runnable that calls its poller's Update on each run and logs any exception as a warning, so
 * nothing leaves run. SetDisabledStatus logs the new state and forwards it to the poller, which
 * must be assigned first.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Coordinator.MachineAgent {
  class MetricUpdater : IAgentRunnable {
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.METRICS.MetricUpdater");

    public MetricPoller Poller { get; set; }

    void IAgentRunnable.run() {
      try {
        Poller.Update();
      }
      catch (Exception e) {
        Log.Warn(e.ToString());
      }
    }

    public void SetDisabledStatus(bool value)
    {
      Log.Info($"Metric Updater is : [{ (value ? "disabled" : "enabled")}]");
      this.Poller.Disabled = value;
    }
  }
}
