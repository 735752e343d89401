using System;
using System.Runtime.InteropServices;
using AlviRel.Agent.Conf;
using AlviRel.Agent.ManagedAPI;

namespace AlviRel.Log.Boost
{
    /// <summary>
    /// The profiler's logging functions, LOGGING_CONFIGURATION and LOG, from the function table it
    /// hands the agent at start. Until then, or when the profiler offers none, there is no
    /// configuration and messages are dropped.
    /// </summary>
    internal static class LoggerNativeAPI
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate ManagedAgentApiStatus LoggingConfigurationDelegate(uint clrId, [Out] byte[] buffer, ref int bufferSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        internal delegate void LogDelegate(uint clrId, string channel, int level, int threadId, string message);

        private static uint _clrId;
        private static LoggingConfigurationDelegate _loggingConfiguration;
        private static LogDelegate _log;

        internal static void Init(IntPtr api, uint clrId)
        {
            _clrId = clrId;
            _loggingConfiguration = ProfilerManagedAgentApi.GetFunction<LoggingConfigurationDelegate>(api, clrId, ManagedAgentFunction.LoggingConfiguration);
            _log = ProfilerManagedAgentApi.GetFunction<LogDelegate>(api, clrId, ManagedAgentFunction.Log);
        }

        /// <summary>
        /// The serialized LoggingConfiguration message, asked for a second time with the size the
        /// profiler reports when the first buffer is too small.
        /// </summary>
        public static bool GetLoggingConfiguration(out byte[] protoBytes)
        {
            protoBytes = null;
            var function = _loggingConfiguration;
            if (function == null)
            {
                return false;
            }
            var buffer = new byte[4096];
            int size = buffer.Length;
            var status = function(_clrId, buffer, ref size);
            if (status == ManagedAgentApiStatus.BufferTooSmall)
            {
                buffer = new byte[size];
                status = function(_clrId, buffer, ref size);
            }
            if (status != ManagedAgentApiStatus.Ok)
            {
                return false;
            }
            protoBytes = new byte[Math.Min(size, buffer.Length)];
            Array.Copy(buffer, protoBytes, protoBytes.Length);
            return true;
        }

        public static void Log(string channel, int level, int threadId, string message)
        {
            _log?.Invoke(_clrId, channel, level, threadId, message);
        }
    }
}
