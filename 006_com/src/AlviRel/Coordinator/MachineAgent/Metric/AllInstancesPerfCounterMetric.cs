/*
 * Turns one performance counter name into one counter for each instance of its category, and
 * watches that category's instance set so the counters can be rebuilt when it changes.
 * CreateCounters snapshots the current instance names into _instances and creates a wrapper for
 * each one. A background task, scheduled on the first NotifyEnabled call, compares a fresh listing
 * against that snapshot. On any difference it only sets PcsNeedRefresh, and the rebuild itself is
 * left to a later CreateCounters call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using AlviRel.Coordinator.CLRPerfCounters;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;

namespace AlviRel.Coordinator.MachineAgent.Metric;

/// <summary>
/// Collects performance counters from all instances of specific performance counter category
/// </summary>
class AllInstancesPerfCounterMetric : APerfCounterMetric
{
    /// <summary>
    /// Compares the live instance names with the snapshot from the last CreateCounters; a different
    /// count, a name not in the snapshot, or any exception while listing marks the counters stale,
    /// and _instances itself is not updated here.
    /// </summary>
    private class UpdateInstancesTask : IAgentRunnable
    {
        private readonly AllInstancesPerfCounterMetric _metric;

        internal UpdateInstancesTask(AllInstancesPerfCounterMetric metric)
        {
            _metric = metric;
        }

        public void run()
        {
            Log.Debug("Updating AllInstancesPerfCountMetric instances");

            try
            {
                var instances = GetAllInstances(_metric.Category);
                // The count check catches added or removed instances; equal counts still need the
                // name loop, e.g. one instance exiting while another starts leaves the count at 3
                // but changes a name.
                if (instances.Count != _metric._instances.Count)
                {
                    Log.Debug("Instance count mismatch. Invalidating");
                    _metric.PcsNeedRefresh = true;
                    return;
                }

                foreach (string instanceName in instances.Keys)
                {
                    if (!_metric._instances.ContainsKey(instanceName))
                    {
                        Log.Debug($"{instanceName} instance mismatch. Invalidating");
                        _metric.PcsNeedRefresh = true;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Debug(e, "Exception updating AllInstancesPerfCountMetric instances");
                _metric.PcsNeedRefresh = true;
            }
        }
    }

    /// <summary>
    /// Used as both the initial delay and the period, converted to seconds: 5 * 60 = 300 seconds.
    /// </summary>
    private const int UpdateInstancesInMins = 5;

    /// <summary>
    /// Set on the first NotifyEnabled so later calls do not schedule a second update task.
    /// </summary>
    private bool _scheduled;

    /// <summary>
    /// Instance names from the last successful listing; only the keys matter, values are always
    /// null.
    /// </summary>
    private Dictionary<string, object> _instances;


    public AllInstancesPerfCounterMetric(string rawName, string category, string name, int priority)
        : this(rawName, category, name, null, priority)
    {
    }

    public AllInstancesPerfCounterMetric(string rawName, string category, string name, float? divider, int priority)
        : base(rawName, category, name, divider, priority)
    {
        _instances = new Dictionary<string, object>();
    }

    public override void NotifyEnabled()
    {
        if (!_scheduled)
        {
            _scheduled = true;
            AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(new UpdateInstancesTask(this), UpdateInstancesInMins * 60, UpdateInstancesInMins * 60,
                AgentTimeUnit.SECONDS);
        }
    }


    protected override void CreateCounters()
    {
        DisposeExistingCounters();

        try
        {
            _instances = GetAllInstances(Category);
            foreach (var instance in _instances.Keys)
            {
                var pc = new PerformanceCounterWrapper(Category, Name, instance);
                Pcs.Add(pc);
            }
        }
        catch (Exception e)
        {
            Log.Debug(e, $"Creating PerformanceCounter {Category}|{Name} failed with exception");
            // On failure PcsNeedRefresh is not cleared, so the counters stay marked stale;
            // wrappers added before the exception remain in Pcs.
            return;
        }

        PcsNeedRefresh = false;
    }

    private static Dictionary<string, object> GetAllInstances(string category)
    {
        var instancesDic = new Dictionary<string, object>();

        // Each name becomes a key with a null value; Dictionary.Add throws ArgumentException if
        // the listing holds the same name twice.
        var instanceNames = PerformanceCounterWrapper.GetInstanceNames(category);

        foreach (var instanceName in instanceNames)
        {
            instancesDic.Add(instanceName, null);
        }

        return instancesDic;
    }
}
