/*
 * Refreshes a caller-supplied list of metrics on each Update call unless disabled; a metric that
 * throws is logged and the rest still update. The Disabled flag is pushed to every metric, and
 * construction enables them all.
 */
using System;
using System.Collections.Generic;
using AlviRel.Coordinator.MachineAgent.Metric;
using AlviRel.Log;

namespace AlviRel.Coordinator.MachineAgent {
  class MetricPoller {
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.METRICS.MetricPoller");

    private readonly List<AMetric> metrics = new List<AMetric>();

    private bool _disabled;
    public bool Disabled {
      get { return _disabled; }
      set {
        // Only an actual change reaches the metrics, so setting the same value again calls neither
        // Enable nor Disable.
        if (_disabled != value) {
          SetMetricsDisabled(value);
        }

        _disabled = value;
      }
    }

    private void SetMetricsDisabled(bool value) {
      if (value) {
        foreach(var m in metrics) {
          m.Disable();
        }
      }
      else {
        foreach(var m in metrics) {
          m.Enable();
        }
      }
    }

    public MetricPoller(List<AMetric> metrics) {
      this.metrics = metrics;
      _disabled = false;
      this.SetMetricsDisabled(_disabled);
    }

    public void Update() {
      if (Disabled)
        return;
      foreach (var m in metrics) {
        try {
          m.Update();
        }
        catch (Exception e) {
          Log.Warn("Problem updating metric: " + e);
        }
      }
    }
  }
}
