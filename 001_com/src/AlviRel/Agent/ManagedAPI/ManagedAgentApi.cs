/*
 * Holds one process-wide agent API object that starts as a no-op implementation and can be
 * replaced once, either by a profiler-backed instance built from a native pointer and runtime id,
 * or by a supplied instance. Callers go through the static Instance. Both Init overloads switch it
 * under a lock and warn on a repeated attempt. PostInit, meant to run after Init, starts stats
 * logging and falls back to the no-op instance if that throws. MethodNames collects resolved names
 * and can drop a Dispatch entry tied to the current transaction's root class.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using AlviRel.Agent.Conf;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.ManagedAPI
{
    public abstract class ManagedAgentApi
    {
        internal const int MaxNumberOfFunctionIdsToResolve = 300;
        internal const int MaxFunctionName = 500;
        /// <summary>
        /// Holds a single char with the default value '\0'.
        /// </summary>
        internal static readonly char[] FunctionNamesDelimiter = new char[1];

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ManagedAgentAPI");

        /// <summary>
        /// Guards every check-and-replace of Instance, so concurrent Init and PostInit calls cannot
        /// interleave their test and assignment.
        /// </summary>
        private static object SyncRoot = new object();

        /// <summary>
        /// Starts as the no-op object, so callers can use it before Init. Reference comparison
        /// against NoOpManagedAgentApi.Instance is how the class tells whether initialization has
        /// happened.
        /// </summary>
        public static ManagedAgentApi Instance { get; private set; } =
            NoOpManagedAgentApi.Instance;

        public class MethodName
        {
            public string typeName;
            public string methodName;

            public MethodName(string typeName, string methodName)
            {
                // A null type name is stored as an empty string. The method name is kept as given,
                // even if null.
                if (typeName == null)
                {
                    typeName = String.Empty;
                }

                this.typeName = typeName;
                this.methodName = methodName;
            }
        }

        public class MethodNames : List<MethodName>
        {
            private ICurrentTransactionContext txn_Ctxt_;

            public MethodNames()
            {
            }

            /// <summary>
            /// This hides List.Add rather than overriding it, so adds made through a
            /// List&lt;MethodName&gt; reference skip this filter. With no transaction context every
            /// item is kept.
            /// </summary>
            public new void Add(MethodName item)
            {
                if (txn_Ctxt_ == null)
                {
                    base.Add(item);
                    return;
                }

                if (!IsDispatchMethod(item))
                {
                    base.Add(item);
                }
            }

            public MethodNames(com.alvirel.ee.util.thread.IRequestThread txnCtxt)
            {
                // The 'as' cast yields null when the thread object does not implement
                // ICurrentTransactionContext, which makes Add keep every item.
                txn_Ctxt_ = txnCtxt as ICurrentTransactionContext;
            }

            private bool IsDispatchMethod(MethodName item)
            {
                // Example: if the root entry class is "Foo", the item ("Foo", "Dispatch") is
                // dropped, while ("Foo", "Run") and ("Bar", "Dispatch") are kept. Both comparisons
                // are exact string equality.
                return this.txn_Ctxt_.getRootNodeEntryClass() == item.typeName && item.methodName == "Dispatch";

            }
        }

        public abstract bool GetThreadWalkingStats(
            out uint retMaxDepth,
            out uint retAverageDepth,
            out uint retTotalCSDeadlocks,
            out uint retTotalWatchdoglocksMinor,
            out uint retTotalWatchdoglocksMajor,
            out uint retTotalTimeouts,
            out bool retDisableSampling);

        public abstract bool GetStandaloneAgentInfo(
            out string configPath,
            out string agentDirectory,
            out string appName,
            out bool isStandaloneMode);


        public abstract bool SendNewInstrumentations(Instrumentation[] instrumentations);


        public abstract void SendNewInstrumentation(Instrumentation newInstrumentation);

        public abstract string GetRuntimeVersion();

        public abstract TimeSpan GetThreadCpuTime();

        public abstract int NextTransformationId();

        public abstract bool GetThreadSample(
            Thread thread,
            out long[] functionIDs,
            MethodBase stopFunction,
            out int actualCountOfFunctionIDs);

        public abstract bool GetFunctionNames(
            long[] functionIDs,
            int actualCountOfFunctionIDs,
            MethodNames functionNames);

        public abstract ManagedAgentApiStatus getFunctionNamesStub(
            long[] functionIDs,
            uint sizeOfFunctionIDs,
            char[] pStringBuffer,
            ref int dwStringBufferSize);


        public abstract ManagedAgentApiStatus BoostLog(byte[] messageBuffer, uint messageBufferSize);

        /// <summary>
        /// Only the first initializer takes effect. A later call leaves Instance unchanged and logs
        /// a warning.
        /// </summary>
        public static void Init(IntPtr api, uint clrId)
        {
            lock (SyncRoot)
            {
                if (Instance == NoOpManagedAgentApi.Instance)
                {
                    Instance = new ProfilerManagedAgentApi(api, clrId);
                }
                else
                {
                    Log.Warn("ManagedAgentAPI already initialized");
                }
            }
        }

        public static void PostInit()
        {
            lock (SyncRoot)
            {
                try
                {
                    // Nothing to start if neither Init overload has replaced the no-op object.
                    if (Instance == NoOpManagedAgentApi.Instance)
                    {
                        return;
                    }

                    StatsLogger.Start();
                }
                catch (Exception ex)
                {
                    // Any exception from stats startup resets Instance to the no-op object, so
                    // later callers use it instead of the profiler-backed instance.
                    Instance = NoOpManagedAgentApi.Instance;
                    Log.Error($"Failed to init agent managed api in post init stage: {ex}");
                }

            }
        }

        /// <summary>
        /// Returns true only when this call replaced the no-op object, and false if an instance was
        /// already installed.
        /// </summary>
        public static bool Init(ManagedAgentApi instance)
        {
            lock (SyncRoot)
            {
                if (Instance == NoOpManagedAgentApi.Instance)
                {
                    Instance = instance;
                    return true;
                }

                Log.Warn("ManagedAgentAPI already initialized");
                return false;
            }
        }
    }
}
