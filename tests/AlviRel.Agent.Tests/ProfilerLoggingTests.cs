/*
 * Stands in for the native profiler's function table. A get-function callback hands out pointers
 * to two managed delegates: one copies a serialized LoggingConfiguration into the caller's buffer,
 * and one records each log line. After Init with that table and clr id 3, BoostLogManager loggers
 * are expected to write through the log delegate. A line is written only when a channel filter
 * covers the logger's name and the level is at or above that channel's minimum.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Log;
using AlviRel.Log;
using AlviRel.Log.Boost;
using AlviRel.Utils.Extensions;
using Google.Protobuf;
using Xunit;

namespace AlviRel.Agent.Tests
{
    public class ProfilerLoggingTests
    {
        [Fact]
        public void AgentLoggersWriteThroughTheProfilersLogAtTheLevelItsChannelFilterGives()
        {
            var logged = new List<string>();
            // One channel, for "com.alvirel.tm" loggers, with Info as its lowest level.
            byte[] configuration = new LoggingConfiguration
            {
                Channels = { new LoggingConfiguration.Types.Channel { ChannelName = "com.alvirel.tm", StringOperation = 2, MinLogLevel = (uint)LogLevel.Info } }
            }.ToByteArray();

            // The profiler's side of the function table, as the native profiler would hand it.
            LoggerNativeAPI.LoggingConfigurationDelegate loggingConfiguration = (uint clrId, byte[] buffer, ref int size) =>
            {
                Array.Copy(configuration, buffer, configuration.Length);
                // size tells the caller how many bytes of the buffer hold the configuration.
                size = configuration.Length;
                return ManagedAgentApiStatus.Ok;
            };
            LoggerNativeAPI.LogDelegate log = (clrId, channel, level, threadId, message) => logged.Add($"{clrId} {channel} {(LogLevel)level} {message}");
            LoggingConfigurationExtension.ManagedAgentGetFunction getFunction = (uint clrId, LoggingConfigurationExtension.ManagedAgentFunction function, ref IntPtr functionPointer) =>
            {
                // Any other function gets IntPtr.Zero, and the callback then reports FAIL.
                functionPointer = function == LoggingConfigurationExtension.ManagedAgentFunction.LoggingConfiguration ? Marshal.GetFunctionPointerForDelegate(loggingConfiguration)
                    : function == LoggingConfigurationExtension.ManagedAgentFunction.Log ? Marshal.GetFunctionPointerForDelegate(log)
                    : IntPtr.Zero;
                return functionPointer == IntPtr.Zero ? LoggingConfigurationExtension.ManagedAgentApiStatus.FAIL : LoggingConfigurationExtension.ManagedAgentApiStatus.OK;
            };
            // The 3 passed here is the clr id that starts the expected line.
            LoggerNativeAPI.Init(Marshal.GetFunctionPointerForDelegate(getFunction), 3);

            var manager = new BoostLogManager();
            ILogger interception = manager.GetLogger("com.alvirel.tm.InterceptorManager");
            ILogger configurationLog = manager.GetLogger("com.alvirel.CONFIG.Configuration");
            interception.Info("interceptors ready");
            // Debug is below the channel's Info minimum, so this line is dropped.
            interception.Debug("not at this level");
            // "com.alvirel.CONFIG" is not under any configured channel, so this warning is dropped
            // too.
            configurationLog.Warn("no filter takes this channel");

            // The channel written is the logger's full name, not the channel filter's name.
            Assert.Equal(new[] { "3 com.alvirel.tm.InterceptorManager Info interceptors ready" }, logged);
            // A pointer from GetFunctionPointerForDelegate does not keep its delegate alive, so
            // the delegates are held until every call through their pointers is done.
            GC.KeepAlive(getFunction);
            GC.KeepAlive(loggingConfiguration);
            GC.KeepAlive(log);
        }
    }
}
