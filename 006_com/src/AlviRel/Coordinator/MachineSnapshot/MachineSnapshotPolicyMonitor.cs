/*
 * Samples every snapshot policy several times per time window and triggers a policy snapshot when
 * one policy has failed often enough. Each scheduled run is one window: violation counts are
 * reset, then up to SamplesPerWindow samples are taken, spaced TimeWindow divided by
 * SamplesPerWindow seconds apart. The first policy whose count reaches ViolationsPerWindow causes
 * one Collect. That snapshot is tagged with the policy's event type and queued on the reporter,
 * and the window ends early. Sampling and collection happen under the collector lock shared with
 * the periodic collector.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace AlviRel.Coordinator.MachineSnapshot
{
    using Agent = com.alvirel.ee.util.csspecific.threads;
    using Conf = AlviRel.Agent.Conf;

    class MachineSnapshotPolicyMonitor : Agent.IAgentRunnable
    {
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.snapshot.MachineSnapshotPolicyMonitor");

        /// <summary>
        /// Counts one policy's failed Holds checks within the current window.
        /// </summary>
        private class PolicyViolation
        {
            public readonly IMachineSnapshotPolicy Policy;
            public int Count;

            public PolicyViolation(IMachineSnapshotPolicy policy)
            {
                Policy = policy;
                Count = 0;
            }
        }

        private readonly MachineSnapshotCollector _collector;
        private readonly MachineSnapshotReporter _reporter;

        private readonly List<PolicyViolation> _policyViolations;
        private readonly int _numSamples;
        private readonly int _maxViolations;
        /// <summary>
        /// Target spacing between the starts of consecutive samples; the time a sample takes is
        /// subtracted before sleeping.
        /// </summary>
        private readonly TimeSpan _sleepPeriod;

        public com.alvirel.ee.util.spi.IAgentScheduledFuture Task { get; set; }

        public MachineSnapshotPolicyMonitor(IEnumerable<IMachineSnapshotPolicy> policies, MachineSnapshotCollector collector, MachineSnapshotReporter reporter, Conf.MachineSnapshotConfiguration config)
        {
            _collector = collector;
            _reporter = reporter;

            // Sampling parameters for evaluating respectively
            _numSamples = config.SamplesPerWindow; // How many times to measure the system near periodic intervals
            _maxViolations = config.ViolationsPerWindow; // How many violations of a policy within a window trigger a snapshot
            // For example, TimeWindow 60 and SamplesPerWindow 6 give a 10-second period.
            _sleepPeriod = TimeSpan.FromSeconds(config.TimeWindow / config.SamplesPerWindow);            

            _policyViolations = new List<PolicyViolation>();

            foreach (var policy in policies)
            {
                _policyViolations.Add(new PolicyViolation(policy));
            }
        }


        public void run()
        {
            try
            {
                Log.Trace("MachineSnapshotPolicyMonitor has started a window.");

                foreach (PolicyViolation pv in _policyViolations)
                {
                    // Counts restart every window, so violations from an earlier window never
                    // count toward a trigger.
                    pv.Count = 0;
                }

                for (int i = 0; i < _numSamples; ++i)
                {
                    // Task is assigned only after scheduling; until then, or once the scheduled
                    // task is cancelled, the run ends without sampling.
                    if (Task == null || Task.isCancelled()) return;

                    long ticksAtStart = System.Diagnostics.Stopwatch.GetTimestamp();

                    lock (_collector)
                    {
                        // Checked again after the lock is acquired, because waiting for the
                        // periodic collector can outlast a cancellation.
                        if (Task == null || Task.isCancelled()) return;

                        foreach (PolicyViolation pv in _policyViolations)
                        {
                            // Every policy is evaluated once per sample, in list order.
                            if (!pv.Policy.Holds())
                                ++pv.Count;

                            // Tested after each evaluation, so the trigger fires on the sample
                            // where the count first equals the limit, and later policies are not
                            // evaluated in that sample. For example, with ViolationsPerWindow 3, a
                            // policy that fails on samples 1, 4 and 5 triggers on sample 5.
                            if (pv.Count == _maxViolations)
                            {
                                MachineSnapshotData data = _collector.Collect();

                                // Null means the collector is disabled, so the window ends without
                                // a snapshot.
                                if (data == null) return;

                                data.MachineSnapshotDataSummary.PolicyEventType = pv.Policy.PolicyEventType;
                                data.MachineSnapshotDataSummary.SnapshotType = MachineSnapshotType.PolicyTriggered;

                                _reporter.Queue(data);

                                Log.Trace($"Machine snapshot with policy event type {data.MachineSnapshotDataSummary.PolicyEventType}, CPU usage {data.MachineSnapshotDataSummary.CpuUsage}, memory usage {data.MachineSnapshotDataSummary.MemoryUsage}, is queued for sending.");

                                // Returning here allows at most one policy snapshot per window.
                                return;
                            }
                        }
                    }

                    long ticksBeforeSleeping = System.Diagnostics.Stopwatch.GetTimestamp();

                    // Elapsed Stopwatch ticks divided by Frequency give the seconds spent
                    // sampling; for example, a 10-second period with 0.4 s spent sleeps 9.6 s.
                    TimeSpan timeToSleep = _sleepPeriod - TimeSpan.FromSeconds((double)(ticksBeforeSleeping - ticksAtStart) / System.Diagnostics.Stopwatch.Frequency);

                    // A sample that took longer than the period gets no sleep, and the next sample
                    // starts at once.
                    if (timeToSleep > TimeSpan.Zero)
                    {
                        Thread.Sleep(timeToSleep);
                    }
                }

                Log.Trace("MachineSnapshotPolicyMonitor has finished a window.");
            }
            catch (Exception e)
            {
                // Any exception ends the window and is logged, so none leaves run.
                Log.Info(e, "MachineSnapshotPolicyMonitor thread got following exception");
            }
        }
    }
}
