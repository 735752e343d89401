/*
 * Runs an IAgentRunnable repeatedly on a System.Threading.Timer that is always armed as one-shot
 * and re-armed at the end of each run. Start creates the timer and the future and then sets the
 * first due time. Each callback checks Cancelled, runs the command, logs any exception other than
 * a thread abort, and schedules the next run in finally. Without FixedRate, the next run comes
 * FrequencyMillis after the previous one ended; with FixedRate, the run time is subtracted so
 * starts stay about FrequencyMillis apart. Cancellation is polled by the callback, which disposes
 * the timer itself.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Threading;
using AlviRel.Log;
using AlviRel.Utils.Logger;
using com.alvirel.ee.util.csspecific.scheduler;
using com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Utils.Threading
{
    [SecuritySafeCritical]
    internal sealed class DotNetThreadImpl
    {
        private static readonly LazyLogger Log =
            new LazyLogger(DotNetLogContext.ROOT + "AgentThreadImpl");

        private readonly IAgentRunnable _cmd;

        private readonly string _name;

        /// <summary>
        /// Timer callbacks run on pool threads, so each thread lazily gets its own stopwatch for
        /// timing the command.
        /// </summary>
        [ThreadStatic] private static Stopwatch _sw;

        /// <summary>
        /// Written by other threads and read by the callback; volatile keeps that read current.
        /// </summary>
        private volatile bool _cancelled;

        /// <summary>
        /// Used only while trace logging is enabled, to log the time between the end of one run and
        /// the start of the next.
        /// </summary>
        private Stopwatch _endOfRunStopwatch;

        private Timer _timer;

        public DotNetThreadImpl(IAgentRunnable command, bool fixedRate, long frequencyMillis)
        {
            // Type name plus hex hash code, so log lines of different commands can be told apart.
            _name = command.GetType().Name + "#" + command.GetHashCode().ToString("X");
            _cmd = command;
            FixedRate = fixedRate;
            FrequencyMillis = frequencyMillis;
        }

        public long FrequencyMillis { get; }
        public bool FixedRate { get; }
        internal AgentScheduledFutureImpl Future { get; private set; }

        public bool Cancelled
        {
            get => _cancelled;
            set => _cancelled = value;
        }

        public override string ToString()
        {
            return _cmd.ToString();
        }

        internal void Start(long initialDelayMillis)
        {
            // A started instance cannot be started again, even after its timer has been disposed,
            // since _timer is never reset.
            if (_timer != null)
            {
                Log.Warn($"[{_name}] Tried to start an already running timer thread.");
                return;
            }

            // Created disabled and armed only after Future is assigned, so the first callback
            // never sees a null Future.
            _timer = new Timer(RunTimerCommand, null, Timeout.Infinite, Timeout.Infinite);
            Future = new AgentScheduledFutureImpl(this);

            _timer.Change(initialDelayMillis, Timeout.Infinite);
            if (Log.IsTraceEnabled)
                _endOfRunStopwatch = Stopwatch.StartNew();
        }

        private void RunTimerCommand(object state)
        {
            using (NestedScopePreventor.PreventNestingScope.Enter())
            {
                try
                {
                    // The return below still passes through finally. If this thread's _sw already
                    // exists, re-arming the disposed timer there throws ObjectDisposedException,
                    // which the catches in finally absorb.
                    if (Cancelled)
                    {
                        Log.Trace($"[{_name}] The future is cancelled but timer was triggered. Return");
                        _timer?.Dispose();
                        return;
                    }

                    if (Log.IsTraceEnabled && _endOfRunStopwatch != null)
                    {
                        _endOfRunStopwatch.Stop();
                        Log.Trace($"[{_name}] Milliseconds since last run = {_endOfRunStopwatch.ElapsedMilliseconds}ms");
                    }

                    if (_sw == null)
                        _sw = new Stopwatch();

                    _sw.Reset();
                    _sw.Start();

                    _cmd.run();
                    _sw.Stop();
                }
                catch (ThreadAbortException)
                {
                    // Rethrown so a thread abort is not logged and swallowed like an ordinary
                    // failure.
                    throw;
                }
                catch (Exception e)
                {
                    Log.Warn("[" + _name + "] Agent thread problem: " + e);
                }

                finally
                {
                    // _sw is null only when this pool thread has never timed a run, as when its
                    // first callback finds the future cancelled.
                    if (_timer != null && _sw != null)
                    {
                        // An abort in progress ends scheduling: the timer is disposed instead of
                        // re-armed.
                        if ((Thread.CurrentThread.ThreadState & System.Threading.ThreadState.AbortRequested) ==
                            System.Threading.ThreadState.AbortRequested)
                            try
                            {
                                _timer.Dispose();
                            }
                            catch (ObjectDisposedException)
                            {
                                // ignored
                            }
                        else if (!FixedRate)
                        {
                            Log.Trace($"[{_name}] Scheduling next non-fixed rate execution in {FrequencyMillis}ms");

                            try
                            {
                                _timer.Change(FrequencyMillis, Timeout.Infinite);
                                // Timeout.Infinite (-1) as the frequency means run once: the timer
                                // is disposed and the future is marked done.
                                if (FrequencyMillis == Timeout.Infinite)
                                {
                                    _timer.Dispose();
                                    if (Future != null)
                                        Future.Done = true;
                                }
                            }
                            catch (ObjectDisposedException e)
                            {
                                Log.Trace(e, $"[{_name}] Timer already disposed");
                            }
                        }
                        else
                        {
                            var elapsedMillis = _sw.ElapsedMilliseconds;
                            // Example: a frequency of 1000 and a 300 ms run give a 700 ms delay; a
                            // 1200 ms run gives -200, which is clamped to 0 so the next run starts
                            // at once.
                            var delayMillis = FrequencyMillis - elapsedMillis;
                            Log.Trace(
                                $"[{_name}] Changing timer to achieve {FrequencyMillis}ms effective delay. Elapsed = {elapsedMillis}ms, next run delay = {delayMillis}ms");

                            if (delayMillis < 0)
                                delayMillis = 0;

                            try
                            {
                                _timer.Change(delayMillis, Timeout.Infinite);
                            }
                            catch (ObjectDisposedException e)
                            {
                                Log.Trace(e, $"[{_name}] Timer already disposed");
                            }

                            Log.Trace($"[{_name}] Scheduling next fixed rate execution in {delayMillis}ms");
                        }
                    }

                    // Restarts the gap measurement that the next run logs.
                    if (Log.IsTraceEnabled)
                        _endOfRunStopwatch = Stopwatch.StartNew();
                }
            }
        }
    }
}
