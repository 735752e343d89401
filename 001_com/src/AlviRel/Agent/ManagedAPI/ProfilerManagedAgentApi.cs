/*
 * Implements the agent's managed API on top of a native profiler. Each call looks up its native
 * entry point through the single getter the profiler hands over, wraps it in a StdCall delegate
 * and invokes it with this CLR's id. No entry point is cached, so every call repeats the lookup.
 * When an entry point is missing, the call reports failure, zero or null instead of throwing. Text
 * results go through ReadText's two-step buffer protocol, and instrumentation goes out as
 * serialized protobuf buffers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using AlviRel.Agent.Conf;
using Google.Protobuf;

namespace AlviRel.Agent.ManagedAPI
{
    using Log;
    using GetFunctionDelegate = AlviRel.Utils.Extensions.LoggingConfigurationExtension.ManagedAgentGetFunction;
    using NativeFunction = AlviRel.Utils.Extensions.LoggingConfigurationExtension.ManagedAgentFunction;
    using NativeStatus = AlviRel.Utils.Extensions.LoggingConfigurationExtension.ManagedAgentApiStatus;

    /// <summary>
    /// The managed view of the native profiler's function table. The profiler hands the agent one
    /// function, which returns the entry point of each ManagedAgentFunction for this CLR; a function
    /// the profiler does not offer answers as the no-op API does.
    /// </summary>
    internal sealed class ProfilerManagedAgentApi : ManagedAgentApi
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ManagedAgentAPI");

        /// <summary>
        /// Each delegate mirrors a native signature. StdCall and the In/Out attributes tell the
        /// marshaller how the arrays and by-ref sizes travel, so any mismatch with the native side
        /// corrupts the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate ManagedAgentApiStatus ThreadSampleDelegate(uint clrId, int managedThreadId, IntPtr stopFunction, [Out] long[] functionIds, int size, ref int count);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate ManagedAgentApiStatus FunctionNamesDelegate(uint clrId, [In] long[] functionIds, uint size, [Out] char[] buffer, ref int bufferSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate ManagedAgentApiStatus ThreadWalkingStatsDelegate(uint clrId, [Out] uint[] stats, out bool disableSampling);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate ManagedAgentApiStatus BufferDelegate(uint clrId, [In] byte[] buffer, uint size);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int NextTransformationIdDelegate(uint clrId);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate ManagedAgentApiStatus TextDelegate(uint clrId, [Out] char[] buffer, ref int bufferSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate ManagedAgentApiStatus StandaloneAgentInfoDelegate(uint clrId, [Out] char[] buffer, ref int bufferSize, out bool isStandaloneMode);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate ManagedAgentApiStatus ThreadCpuTimeDelegate(uint clrId, out long ticks);

        /// <summary>
        /// The getter's entry point. The constructor keeps it non-zero, so on an instance
        /// GetFunction never returns null for that reason.
        /// </summary>
        private readonly IntPtr _api;
        /// <summary>
        /// Passed as the first argument of every native call so the profiler answers for this
        /// runtime.
        /// </summary>
        private readonly uint _clrId;

        public ProfilerManagedAgentApi(IntPtr api, uint clrId)
        {
            // A zero table is refused at construction rather than letting every later call fail
            // quietly.
            if (api == IntPtr.Zero)
            {
                throw new InitializationException("the profiler handed no function table");
            }
            _api = api;
            _clrId = clrId;
        }

        /// <summary>
        /// Null when the profiler offers no such function.
        /// </summary>
        internal static T GetFunction<T>(IntPtr api, uint clrId, ManagedAgentFunction function) where T : class
        {
            // Static and tolerant of a zero table so it can be used without an instance. Both a
            // non-OK status and a zero pointer count as the function not being offered.
            if (api == IntPtr.Zero)
            {
                return null;
            }
            // The getter's delegate type is the one the logging extension reads the same pointer with.
            var getFunction = (GetFunctionDelegate)Marshal.GetDelegateForFunctionPointer(api, typeof(GetFunctionDelegate));
            IntPtr functionPointer = IntPtr.Zero;
            // The managed enum is cast to the logging extension's enum, which relies on both enums
            // using the same numbering.
            if (getFunction(clrId, (NativeFunction)function, ref functionPointer) != NativeStatus.OK || functionPointer == IntPtr.Zero)
            {
                return null;
            }
            // Wraps the native pointer in the requested delegate type; T must be a delegate type
            // matching the native signature.
            return Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(T)) as T;
        }

        private T Function<T>(ManagedAgentFunction function) where T : class
        {
            return GetFunction<T>(_api, _clrId, function);
        }

        public override bool GetThreadWalkingStats(out uint retMaxDepth, out uint retAverageDepth, out uint retTotalCSDeadlocks,
            out uint retTotalWatchdoglocksMinor, out uint retTotalWatchdoglocksMajor, out uint retTotalTimeouts, out bool retDisableSampling)
        {
            // Stats come back in this fixed order: maximum depth, average depth, CS deadlocks,
            // minor watchdog locks, major watchdog locks, timeouts. The array is copied out even
            // when the function is missing, so every count is then 0.
            var stats = new uint[6];
            retDisableSampling = false;
            var function = Function<ThreadWalkingStatsDelegate>(ManagedAgentFunction.GetThreadWalkingStats);
            bool ok = function != null && function(_clrId, stats, out retDisableSampling) == ManagedAgentApiStatus.Ok;
            retMaxDepth = stats[0];
            retAverageDepth = stats[1];
            retTotalCSDeadlocks = stats[2];
            retTotalWatchdoglocksMinor = stats[3];
            retTotalWatchdoglocksMajor = stats[4];
            retTotalTimeouts = stats[5];
            return ok;
        }

        /// <summary>
        /// The profiler writes the three strings one after another, each ended by '\0'.
        /// </summary>
        public override bool GetStandaloneAgentInfo(out string configPath, out string agentDirectory, out string appName, out bool isStandaloneMode)
        {
            configPath = null;
            agentDirectory = null;
            appName = null;
            isStandaloneMode = false;
            var function = Function<StandaloneAgentInfoDelegate>(ManagedAgentFunction.GetStandaloneAgentInfo);
            if (function == null)
            {
                return false;
            }
            // The lambda captures this flag; ReadText may call twice, and the value from the last
            // call wins.
            bool standalone = false;
            string text = ReadText((char[] buffer, ref int size) => function(_clrId, buffer, ref size, out standalone));
            if (text == null)
            {
                return false;
            }
            // Missing trailing parts stay null; e.g. text with only two fields leaves appName
            // null.
            string[] parts = text.Split(FunctionNamesDelimiter);
            configPath = parts.Length > 0 ? parts[0] : null;
            agentDirectory = parts.Length > 1 ? parts[1] : null;
            appName = parts.Length > 2 ? parts[2] : null;
            isStandaloneMode = standalone;
            return true;
        }

        public override bool SendNewInstrumentations(Instrumentation[] instrumentations)
        {
            var function = Function<BufferDelegate>(ManagedAgentFunction.SendNewInstrumentations);
            if (function == null)
            {
                return false;
            }
            using (var stream = new MemoryStream())
            {
                // Each message is written with its length prefix, so several can share one buffer
                // and still be told apart. An empty array sends a zero-length buffer.
                foreach (var instrumentation in instrumentations)
                {
                    instrumentation.WriteDelimitedTo(stream);
                }
                byte[] bytes = stream.ToArray();
                return function(_clrId, bytes, (uint)bytes.Length) == ManagedAgentApiStatus.Ok;
            }
        }

        public override void SendNewInstrumentation(Instrumentation newInstrumentation)
        {
            var function = Function<BufferDelegate>(ManagedAgentFunction.NewInstrumentationConfig);
            if (function == null)
            {
                Log.Warn("The profiler takes no new instrumentation");
                return;
            }
            // A single instrumentation is sent without a length prefix, unlike the batch above. A
            // refusal is only logged.
            byte[] bytes = newInstrumentation.ToByteArray();
            var status = function(_clrId, bytes, (uint)bytes.Length);
            if (status != ManagedAgentApiStatus.Ok)
            {
                Log.Warn($"The profiler refused a new instrumentation: {status}");
            }
        }

        public override string GetRuntimeVersion()
        {
            var function = Function<TextDelegate>(ManagedAgentFunction.GetRuntimeVersion);
            // Null when the function is missing or the read fails.
            return function == null ? null : ReadText((char[] buffer, ref int size) => function(_clrId, buffer, ref size));
        }

        public override TimeSpan GetThreadCpuTime()
        {
            var function = Function<ThreadCpuTimeDelegate>(ManagedAgentFunction.GetThreadCpuTimeInTimespanTicks);
            long ticks = 0;
            if (function == null || function(_clrId, out ticks) != ManagedAgentApiStatus.Ok)
            {
                // A zero TimeSpan stands both for a function that is not offered and for a failed
                // call.
                return new TimeSpan();
            }
            // The value is in TimeSpan ticks of 100 ns each; e.g. 10,000,000 ticks is one second.
            return new TimeSpan(ticks);
        }

        public override int NextTransformationId()
        {
            var function = Function<NextTransformationIdDelegate>(ManagedAgentFunction.NextTransformationId);
            // 0 when the profiler offers no such function.
            return function == null ? 0 : function(_clrId);
        }

        public override bool GetThreadSample(Thread thread, out long[] functionIDs, MethodBase stopFunction, out int actualCountOfFunctionIDs)
        {
            // The array is sized to MaxNumberOfFunctionIdsToResolve and passed with that length;
            // only the first actualCountOfFunctionIDs entries are meaningful.
            functionIDs = new long[MaxNumberOfFunctionIdsToResolve];
            actualCountOfFunctionIDs = 0;
            var function = Function<ThreadSampleDelegate>(ManagedAgentFunction.GetThreadSample);
            // The stop method is passed as its runtime method handle, or as IntPtr.Zero when none
            // is given.
            IntPtr stop = stopFunction == null ? IntPtr.Zero : stopFunction.MethodHandle.Value;
            return function != null
                   && function(_clrId, thread.ManagedThreadId, stop, functionIDs, functionIDs.Length, ref actualCountOfFunctionIDs) == ManagedAgentApiStatus.Ok;
        }

        public override bool GetFunctionNames(long[] functionIDs, int actualCountOfFunctionIDs, MethodNames functionNames)
        {
            // Resolution is left to UnmanagedFunctionNameResolver; success means functionNames is
            // non-empty afterwards.
            new UnmanagedFunctionNameResolver().GetFunctionNames(functionIDs, actualCountOfFunctionIDs, functionNames);
            return functionNames.Count > 0;
        }

        public override ManagedAgentApiStatus getFunctionNamesStub(long[] functionIDs, uint sizeOfFunctionIDs, char[] pStringBuffer, ref int dwStringBufferSize)
        {
            var function = Function<FunctionNamesDelegate>(ManagedAgentFunction.GetFunctionNames);
            // Fail when the function is missing; otherwise the profiler's status and size are
            // passed through unchanged.
            return function == null
                ? ManagedAgentApiStatus.Fail
                : function(_clrId, functionIDs, sizeOfFunctionIDs, pStringBuffer, ref dwStringBufferSize);
        }

        public override ManagedAgentApiStatus BoostLog(byte[] messageBuffer, uint messageBufferSize)
        {
            // Log messages go to the profiler's logger as a raw byte buffer of the given size.
            var function = Function<BufferDelegate>(ManagedAgentFunction.GetBoostLogger);
            return function == null ? ManagedAgentApiStatus.Fail : function(_clrId, messageBuffer, messageBufferSize);
        }

        /// <summary>
        /// Lets ReadText drive any text-returning native call without knowing its other arguments.
        /// </summary>
        private delegate ManagedAgentApiStatus TextCall(char[] buffer, ref int size);

        /// <summary>
        /// Asks once with a buffer of MaxFunctionName characters and once more with the size the
        /// profiler reports when that is too small.
        /// </summary>
        private static string ReadText(TextCall call)
        {
            var buffer = new char[MaxFunctionName];
            int size = buffer.Length;
            var status = call(buffer, ref size);
            if (status == ManagedAgentApiStatus.BufferTooSmall)
            {
                // The retry uses exactly the size the profiler reported.
                buffer = new char[size];
                status = call(buffer, ref size);
            }
            // Math.Min keeps the copy inside the buffer if the reported size exceeds it, and
            // trailing '\0' padding is dropped; e.g. a reported size of 5 over "abc\0\0" yields
            // "abc".
            return status == ManagedAgentApiStatus.Ok ? new string(buffer, 0, Math.Min(size, buffer.Length)).TrimEnd('\0') : null;
        }
    }
}
