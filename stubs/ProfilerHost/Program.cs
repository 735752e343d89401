// Stand-in for the native CLR profiler that loads the app agent (not in this repository; Mono has no
// IL-rewriting profiler). It does the profiler's part and no more: it hands the agent a managed function
// table (HostAgentApi) and the logging functions, starts the agent as the profiler does
// (AgentBootstrap.StartStatic), and plays each "instrumented" call: a MethodExecutionEnv with the
// interceptor names, MethodBegin (into InterceptorManager), the call itself, then MethodEnd.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using AlviRel.Agent;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Log;
using AlviRel.Agent.ManagedAPI;
using AlviRel.Log.Boost;
using AlviRel.Utils.Extensions;
using Google.Protobuf;

namespace ProfilerHost
{
    /// <summary>
    /// The profiler's function table as the agent's ManagedAgentApi sees it: the standalone settings
    /// the host was started with, increasing transformation ids, samples of the calling thread's stack,
    /// and the new instrumentations the agent sends, kept: they give the context ids of the calls played.
    /// </summary>
    internal sealed class HostAgentApi : ManagedAgentApi
    {
        private readonly string _configPath;
        private readonly string _appName;
        private int _lastTransformationId;
        private readonly ConcurrentDictionary<long, MethodBase> _functions = new ConcurrentDictionary<long, MethodBase>();

        public readonly List<Instrumentation> NewInstrumentations = new List<Instrumentation>();

        public HostAgentApi(string configPath, string appName)
        {
            _configPath = configPath;
            _appName = appName;
        }

        public override bool GetStandaloneAgentInfo(out string configPath, out string agentDirectory, out string appName, out bool isStandaloneMode)
        {
            configPath = _configPath;
            agentDirectory = Path.GetDirectoryName(typeof(ManagedAgentApi).Assembly.Location);
            appName = _appName;
            isStandaloneMode = _configPath != null;
            return true;
        }

        public override int NextTransformationId()
        {
            return Interlocked.Increment(ref _lastTransformationId);
        }

        public override void SendNewInstrumentation(Instrumentation newInstrumentation)
        {
            lock (NewInstrumentations)
            {
                NewInstrumentations.Add(newInstrumentation);
            }
        }

        public override bool SendNewInstrumentations(Instrumentation[] instrumentations)
        {
            lock (NewInstrumentations)
            {
                NewInstrumentations.AddRange(instrumentations);
            }
            return true;
        }

        /// <summary>
        /// The context ids the profiler rewrites a method with: per interceptor name, the last one a new
        /// instrumentation gave it for that class and method name; -1 for none.
        /// </summary>
        public int[] ContextIds(string declaringType, string methodName, string[] interceptorNames)
        {
            lock (NewInstrumentations)
            {
                var assigned = NewInstrumentations.SelectMany(i => i.ClassMatches).Where(c => c.NameMatch?.Text == declaringType)
                    .SelectMany(c => c.MethodMatches).Where(m => m.NameMatch?.Text == methodName && m.Transformation != null)
                    .SelectMany(m => m.Transformation.Interceptors.Zip(m.Transformation.ContextIds, (name, id) => new { name, id })).ToList();
                return interceptorNames.Select(name => assigned.Where(a => a.name == name).Select(a => a.id).DefaultIfEmpty(-1).Last()).ToArray();
            }
        }

        public override bool GetThreadWalkingStats(out uint retMaxDepth, out uint retAverageDepth, out uint retTotalCSDeadlocks,
            out uint retTotalWatchdoglocksMinor, out uint retTotalWatchdoglocksMajor, out uint retTotalTimeouts, out bool retDisableSampling)
        {
            retMaxDepth = retAverageDepth = retTotalCSDeadlocks = retTotalWatchdoglocksMinor = retTotalWatchdoglocksMajor = retTotalTimeouts = 0;
            retDisableSampling = false;
            return false;
        }

        public override string GetRuntimeVersion()
        {
            return Environment.Version.ToString();
        }

        public override TimeSpan GetThreadCpuTime()
        {
            return TimeSpan.Zero;
        }

        /// <summary>
        /// The calling thread's stack, innermost first, up to the stop function, as function ids (the
        /// methods' handles). Mono cannot walk another thread's stack, so another thread gives no sample.
        /// </summary>
        public override bool GetThreadSample(Thread thread, out long[] functionIDs, MethodBase stopFunction, out int actualCountOfFunctionIDs)
        {
            var ids = new List<long>();
            if (thread == Thread.CurrentThread)
            {
                foreach (StackFrame frame in new StackTrace(1, false).GetFrames() ?? new StackFrame[0])
                {
                    MethodBase method = frame.GetMethod();
                    if (method == null || method == stopFunction)
                    {
                        break;
                    }
                    long id = method.MethodHandle.Value.ToInt64();
                    _functions[id] = method;
                    ids.Add(id);
                }
            }
            functionIDs = ids.ToArray();
            actualCountOfFunctionIDs = functionIDs.Length;
            return functionIDs.Length > 0;
        }

        public override bool GetFunctionNames(long[] functionIDs, int actualCountOfFunctionIDs, MethodNames functionNames)
        {
            for (int i = 0; i < actualCountOfFunctionIDs; i++)
            {
                if (_functions.TryGetValue(functionIDs[i], out MethodBase method))
                {
                    functionNames.Add(new MethodName(method.DeclaringType?.FullName, method.Name));
                }
            }
            return functionNames.Count > 0;
        }

        public override ManagedAgentApiStatus getFunctionNamesStub(long[] functionIDs, uint sizeOfFunctionIDs, char[] pStringBuffer, ref int dwStringBufferSize)
        {
            return ManagedAgentApiStatus.Fail;
        }

        public override ManagedAgentApiStatus BoostLog(byte[] messageBuffer, uint messageBufferSize)
        {
            return ManagedAgentApiStatus.Fail;
        }
    }

    /// <summary>
    /// The one native entry point the profiler hands the agent, answering the logging functions: an
    /// empty logging configuration (every channel at its default level) and LOG to the console.
    /// </summary>
    internal static class HostFunctionTable
    {
        // The agent's own delegate types: under Mono a pointer made from a managed delegate turns back
        // into that same delegate, so the host's delegates must be of the types the agent reads them as.
        private static readonly LoggingConfigurationExtension.ManagedAgentGetFunction GetFunction = GetFunctionImpl;
        private static readonly LoggerNativeAPI.LoggingConfigurationDelegate LoggingConfiguration = LoggingConfigurationImpl;
        private static readonly LoggerNativeAPI.LogDelegate Log = LogImpl;

        public static IntPtr Pointer => Marshal.GetFunctionPointerForDelegate(GetFunction);

        private static LoggingConfigurationExtension.ManagedAgentApiStatus GetFunctionImpl(uint clrId,
            LoggingConfigurationExtension.ManagedAgentFunction function, ref IntPtr functionPointer)
        {
            switch (function)
            {
                case LoggingConfigurationExtension.ManagedAgentFunction.LoggingConfiguration:
                    functionPointer = Marshal.GetFunctionPointerForDelegate(LoggingConfiguration);
                    return LoggingConfigurationExtension.ManagedAgentApiStatus.OK;
                case LoggingConfigurationExtension.ManagedAgentFunction.Log:
                    functionPointer = Marshal.GetFunctionPointerForDelegate(Log);
                    return LoggingConfigurationExtension.ManagedAgentApiStatus.OK;
                default:
                    return LoggingConfigurationExtension.ManagedAgentApiStatus.FAIL;
            }
        }

        /// <summary>
        /// One channel matching every logger, at the level PROFILER_HOST_LOG_LEVEL names (0 trace ..
        /// 2 info, the default).
        /// </summary>
        private static ManagedAgentApiStatus LoggingConfigurationImpl(uint clrId, byte[] buffer, ref int bufferSize)
        {
            uint.TryParse(Environment.GetEnvironmentVariable("PROFILER_HOST_LOG_LEVEL") ?? "2", out uint level);
            var configuration = new LoggingConfiguration();
            configuration.Channels.Add(new LoggingConfiguration.Types.Channel { ChannelName = "", MinLogLevel = level });
            byte[] bytes = configuration.ToByteArray();
            if (buffer == null || buffer.Length < bytes.Length)
            {
                bufferSize = bytes.Length;
                return ManagedAgentApiStatus.BufferTooSmall;
            }
            Array.Copy(bytes, buffer, bytes.Length);
            bufferSize = bytes.Length;
            return ManagedAgentApiStatus.Ok;
        }

        private static void LogImpl(uint clrId, string channel, int level, int threadId, string message)
        {
            Console.WriteLine($"[agent {level}] {channel}: {message}");
        }
    }

    internal static class Program
    {
        /// <summary>
        /// ProfilerHost.exe [--standalone config.json appName] [--wait seconds] [--call name]... [--stay seconds]:
        /// coordinator mode unless a standalone configuration is named; each --call runs the method of
        /// that name in Calls once the agent has started; --stay keeps the process (and the agent's
        /// reporting) alive afterwards.
        /// </summary>
        private static int Main(string[] args)
        {
            string configPath = null, appName = null;
            int waitSeconds = 60, staySeconds = 0;
            var calls = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--standalone" && i + 2 < args.Length)
                {
                    configPath = Path.GetFullPath(args[++i]);
                    appName = args[++i];
                }
                else if (args[i] == "--wait" && i + 1 < args.Length)
                {
                    waitSeconds = int.Parse(args[++i]);
                }
                else if (args[i] == "--stay" && i + 1 < args.Length)
                {
                    staySeconds = int.Parse(args[++i]);
                }
                else if (args[i] == "--call" && i + 1 < args.Length)
                {
                    calls.Add(args[++i]);
                }
            }

            var api = new HostAgentApi(configPath, appName);
            ManagedAgentApi.Init(api);
            AgentBootstrap.StartStatic(HostFunctionTable.Pointer, 1, "", typeof(AgentBootstrap).Assembly.Location);

            var clock = Stopwatch.StartNew();
            while (!MethodExecutionEnv.AgentStarted && clock.Elapsed.TotalSeconds < waitSeconds)
            {
                Thread.Sleep(200);
            }
            if (!MethodExecutionEnv.AgentStarted)
            {
                Console.WriteLine("The agent did not start within " + waitSeconds + " s");
                return 1;
            }
            Console.WriteLine("Agent started");
            foreach (string call in calls)
            {
                MethodInfo method = typeof(Calls).GetMethod(call, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                {
                    Console.WriteLine("No call named " + call);
                    return 2;
                }
                Console.WriteLine(call + ": " + method.Invoke(null, null));
            }
            Thread.Sleep(TimeSpan.FromSeconds(staySeconds));
            return 0;
        }

        /// <summary>
        /// One call of an instrumented method, as the rewritten method runs it.
        /// </summary>
        internal static object Call(string[] interceptorNames, object instance, string declaringType, string methodName,
            object[] parameters, Func<object> body)
        {
            var env = new MethodExecutionEnv
            {
                DeclaringType = declaringType,
                MethodName = methodName,
                ParameterValues = parameters,
                InterceptorNames = interceptorNames,
                TransformationId = ManagedAgentApi.Instance.NextTransformationId(),
                TransformationCtxIDs = ((HostAgentApi)ManagedAgentApi.Instance).ContextIds(declaringType, methodName, interceptorNames)
            };
            env.SetThis(instance);
            bool intercepted = env.Initialize();
            if (intercepted)
            {
                env.MethodBegin();
            }
            try
            {
                env.Returnvalue = body();
                return env.Returnvalue;
            }
            catch (Exception e)
            {
                env.Exception = e;
                throw;
            }
            finally
            {
                if (intercepted)
                {
                    env.MethodEnd();
                }
            }
        }
    }
}
