/*
 * A ManagedAgentApi that does no native profiling. It reports standalone agent info from its
 * constructor values. Sent instrumentations come back as InstrumentationConfigUpdated events, with
 * a full set and a single update told apart. Transformation ids are handed out from an in-memory
 * counter. The sampling, timing, function-name and logging calls return zeros, empty results,
 * false or Fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using AlviRel.Agent.Conf;
using Path = System.IO.Path;

namespace AlviRel.Agent.ManagedAPI
{
    /// <summary>
    /// An profiler API implementation that resolves an applications on the the fly config combining agent config with existing instrumentation
    /// This is meant to have resolution but not actual collection / execute anything.
    /// </summary>
    public class ResolveConfigOnlyAgentApi : ManagedAgentApi
    {
        private readonly string _appName;
        private readonly string _configPath;
        /// <summary>
        /// Starts at 0. Every NextTransformationId call returns it and then adds one.
        /// </summary>
        private int _nextTransformationId;

        public ResolveConfigOnlyAgentApi(string appName, string configPath)
        {
            _appName = appName;
            _configPath = configPath;
        }

        /// <summary>
        /// Event data that tells a full configuration from a single added instrumentation.
        /// </summary>
        public class InstrumentationConfigEventArgs : EventArgs
        {

            public InstrumentationConfigEventArgs(Instrumentation instrumentation)
            {
                Instrumentations = new Instrumentation[] { instrumentation };
                // A single instrumentation is wrapped in a one-element array and marked as a
                // partial update.
                this.IsFullConfig = false;
            }

            public InstrumentationConfigEventArgs(Instrumentation[] instrumentations)
            {
                // The caller's array reference is stored as is and marked as the full
                // configuration.
                this.Instrumentations = instrumentations;
                this.IsFullConfig = true;

            }

            public readonly IEnumerable<Instrumentation> Instrumentations;

            public readonly bool IsFullConfig;
        }

        /// <summary>
        /// Raised by both send methods. With no subscribers, the sends do nothing beyond returning.
        /// </summary>
        public event EventHandler<InstrumentationConfigEventArgs> InstrumentationConfigUpdated;

        public override bool GetThreadWalkingStats(out uint retMaxDepth, out uint retAverageDepth, out uint retTotalCSDeadlocks,
           out uint retTotalWatchdoglocksMinor, out uint retTotalWatchdoglocksMajor, out uint retTotalTimeouts,
           out bool retDisableSampling)
        {
            retMaxDepth = 0;
            retAverageDepth = 0;
            retTotalCSDeadlocks = 0;
            retTotalWatchdoglocksMinor = 0;
            retTotalWatchdoglocksMajor = 0;
            retTotalTimeouts = 0;
            retDisableSampling = false;
            // False tells callers there are no stats. StatsLogger then logs nothing.
            return false;
        }

        public override bool GetStandaloneAgentInfo(out string configPath, out string agentDirectory, out string appName, out bool isStandaloneMode)
        {
            configPath = _configPath;
            // agentDirectory receives the directory that contains the assembly file.
            var assemblyPath = typeof(ManagedAgentApi).Assembly.Location;
            agentDirectory = Path.GetDirectoryName(assemblyPath);
            appName = _appName;
            isStandaloneMode = true;
            // Standalone info is always available here, so this returns true.
            return true;
        }

        public override bool SendNewInstrumentations(Instrumentation[] instrumentations)
        {
            // Returns true even when nobody is subscribed to the event.
            InstrumentationConfigUpdated?.Invoke(this, new InstrumentationConfigEventArgs(instrumentations));
            return true;
        }

        public override string GetRuntimeVersion()
        {
            // No runtime version is reported.
            return null;
        }

        public override void SendNewInstrumentation(Instrumentation newInstrumentation)
        {
            InstrumentationConfigUpdated?.Invoke(this, new InstrumentationConfigEventArgs(newInstrumentation));
        }

        public override TimeSpan GetThreadCpuTime()
        {
            // Reports zero CPU time for every thread.
            return new TimeSpan();
        }

        public override int NextTransformationId()
        {
            // Post-increment, so the first id is 0, then 1, and so on.
            return _nextTransformationId++;
        }

        public override bool GetThreadSample(Thread thread, out long[] functionIDs, MethodBase stopFunction, out int actualCountOfFunctionIDs)
        {
            functionIDs = new long[0];
            actualCountOfFunctionIDs = 0;
            // Returns an empty sample and false, so callers get no stack.
            return false;
        }

        public override bool GetFunctionNames(long[] functionIDs, int actualCountOfFunctionIDs, MethodNames functionNames)
        {
            // False means no names were resolved and functionNames is left unchanged.
            return false;
        }

        public override ManagedAgentApiStatus getFunctionNamesStub(Int64[] functionIDs, UInt32 sizeOfFunctionIDs,
            char[] pStringBuffer, ref Int32 dwStringBufferSize)
        {
            // When this is ManagedAgentApi.Instance, UnmanagedFunctionNameResolver sees Fail and
            // adds no names.
            return ManagedAgentApiStatus.Fail;
        }

        public override ManagedAgentApiStatus BoostLog(byte[] messageBuffer, uint messageBufferSize)
        {
            // Log messages are not forwarded anywhere and the call reports Fail.
            return ManagedAgentApiStatus.Fail;
        }
    }
}
