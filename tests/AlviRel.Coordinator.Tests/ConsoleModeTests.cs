/*
 * Starts AlviRel.Coordinator.exe under mono with a config in a temporary root, passing the PID of
 * a sleep process for it to watch. It collects the program's output lines in a locked list and
 * waits for the ready line, then sends requests over the agents' named pipe. The facts cover
 * serving configuration and node registration, perf counter values, an invalid config that is
 * logged and never ready, and stopping once the watched process exits. Dispose kills the watched
 * process first so the coordinator can stop by itself before the root is deleted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Agent.Conf;
using AlviRel.Shared.Communication.IPC;
using Google.Protobuf;
using Xunit;

namespace AlviRel.Coordinator.Tests
{
    /// <summary>
    /// AlviRel.Coordinator.exe run in console mode with a watched PID, as README shows.
    /// </summary>
    public class ConsoleModeTests : IDisposable
    {
        /// <summary>
        /// Only the start of the line is compared, because the computer name follows it.
        /// </summary>
        private const string ReadyLine = "Coordinator Service ready on computer ";

        /// <summary>
        /// executable='sleep' matches the command line "sleep 120" sent in the requests, so its
        /// tier and application are what the coordinator serves.
        /// </summary>
        private static readonly string ValidConfig =
            "<alvirel-agent>" +
            "<controller host='127.0.0.1' port='1'><application name='SampleApp' /><account name='customer1' password='secret' /></controller>" +
            "<machine-agent><perf-counters enabled='false' /></machine-agent>" +
            "<app-agents><standalone-applications><standalone-application executable='sleep'><tier name='SampleTier' /></standalone-application></standalone-applications></app-agents>" +
            "</alvirel-agent>";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "AlviRelConsoleTest" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// xUnit makes a new instance for each fact, so each test watches its own sleep process.
        /// </summary>
        private readonly Process _watched = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false });
        /// <summary>
        /// Lines arrive on the output-event thread while the test thread reads them, so every
        /// access takes a lock on the list.
        /// </summary>
        private readonly List<string> _output = new List<string>();
        private Process _coordinator;

        public ConsoleModeTests()
        {
            Directory.CreateDirectory(Path.Combine(_root, "Config"));
        }

        public void Dispose()
        {
            // Killing the watched process lets the coordinator stop by itself; it is killed only
            // if that takes longer than 20 s.
            if (!_watched.HasExited)
            {
                _watched.Kill();
            }
            if (_coordinator != null && !_coordinator.WaitForExit(20000))
            {
                _coordinator.Kill();
            }
            // Runs after the coordinator has stopped, so it no longer writes its logs under the
            // root.
            Directory.Delete(_root, true);
        }

        [Fact]
        public void StartsWithConfigAndServesTheAgentsPipe()
        {
            StartCoordinator(ValidConfig);

            Assert.True(WaitForOutput(ReadyLine, 60000), string.Join("\n", Output()));
            var client = new PipeClient();
            var configuration = AppAgentConfiguration.Parser.ParseFrom(client.Send(Command.GetAppAgentConfiguration,
                new AppAgentConfigurationArgs { ProcessId = _watched.Id, CommandLine = "sleep 120" }, out CommandStatus status));
            Assert.Equal(CommandStatus.Ok, status);
            Assert.Equal("SampleTier", configuration.TierName);
            Assert.Equal("SampleApp", configuration.ControllerApplication);

            // RegisterNode returns no body that is checked; only its status matters.
            client.Send(Command.RegisterNode, new RegisterNodeArgs { ProcessId = _watched.Id, NodeId = 42 }, out status);
            Assert.Equal(CommandStatus.Ok, status);
        }

        [Fact]
        public void AnswersPerfCounterValuesOfAProcessByItsPid()
        {
            StartCoordinator(ValidConfig.Replace("enabled='false'", "enabled='true'"));

            Assert.True(WaitForOutput(ReadyLine, 60000), string.Join("\n", Output()));
            var args = new PerfCounterValuesArgs();
            // One definition asks for the watched PID and one for -1. The answer keeps that order,
            // giving a positive working set and then null.
            args.Definitions.Add(new PerfCounterMetricDefinition("Process", "Working Set", _watched.Id, true));
            args.Definitions.Add(new PerfCounterMetricDefinition("Process", "Working Set", -1, true));
            float?[] values = PerfCounterValuesResponse.Parser.ParseFrom(new PipeClient().Send(Command.GetPerfCounterValues, args, out CommandStatus status)).RetrieveValues();
            Assert.Equal(CommandStatus.Ok, status);
            Assert.Equal(2, values.Length);
            Assert.True(values[0] > 0);
            Assert.Null(values[1]);
        }

        [Fact]
        public void InvalidConfigIsReportedAndNeverReady()
        {
            StartCoordinator(ValidConfig.Replace("<machine-agent>", "<machine-agent><bogus />"));

            // The pipe is served all the same, but the agents get no configuration.
            byte[] body = new PipeClient().Send(Command.GetAppAgentConfiguration,
                new AppAgentConfigurationArgs { ProcessId = _watched.Id, CommandLine = "sleep 120" }, out CommandStatus status);
            // Ends the watched process so the coordinator exits and its output and log are
            // complete before the asserts.
            _watched.Kill();

            Assert.True(_coordinator.WaitForExit(30000));
            Assert.Equal(CommandStatus.Ok, status);
            Assert.Null(body);
            Assert.DoesNotContain(Output(), l => l.StartsWith(ReadyLine));
            // With no ready line, the cause is found only in Logs/AgentLog.txt under the root.
            Assert.Contains("ConfManager isn't valid", File.ReadAllText(Path.Combine(_root, "Logs", "AgentLog.txt")));
        }

        [Fact]
        public void StopsWhenTheWatchedProcessesExit()
        {
            StartCoordinator(ValidConfig);
            Assert.True(WaitForOutput(ReadyLine, 60000), string.Join("\n", Output()));

            _watched.Kill();

            Assert.True(_coordinator.WaitForExit(20000));
            // The stop message has to be the last line written before exit.
            Assert.Equal("Coordinator Service stopped.", Output().Last());
        }

        private void StartCoordinator(string config)
        {
            File.WriteAllText(Path.Combine(_root, "Config", "config.xml"), config);
            // The test assembly may run from a shadow copy; the program runs from the output folder.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlviRel.Coordinator.exe");
            // The single argument is the PID to watch, and the working directory is the
            // executable's folder.
            var info = new ProcessStartInfo("mono", $"\"{exe}\" {_watched.Id}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe)
            };
            info.EnvironmentVariables[ConfigurationLoader.DotNetAgentFolder] = _root;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            _coordinator = Process.Start(info);
            // The handler is attached before BeginOutputReadLine starts reading, so no line is
            // missed. Null Data marks the end of the stream and is skipped.
            _coordinator.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                {
                    lock (_output)
                    {
                        _output.Add(e.Data);
                    }
                }
            };
            _coordinator.BeginOutputReadLine();
        }

        private string[] Output()
        {
            lock (_output)
            {
                return _output.ToArray();
            }
        }

        /// <summary>
        /// Polls every 200 ms and returns false on timeout or as soon as the coordinator has
        /// exited, so a failed start does not wait out the full timeout.
        /// </summary>
        private bool WaitForOutput(string start, int timeout)
        {
            var watch = Stopwatch.StartNew();
            while (!Output().Any(l => l.StartsWith(start)))
            {
                if (watch.ElapsedMilliseconds > timeout || _coordinator.HasExited)
                {
                    return false;
                }
                Thread.Sleep(200);
            }
            return true;
        }

        /// <summary>
        /// One request a connection, framed as the agents frame theirs: a fixed-size header, then
        /// the body whose size it gives.
        /// </summary>
        private sealed class PipeClient : ANamedPipe
        {
            public PipeClient() : base(null, false)
            {
            }

            public byte[] Send(Command cmd, IMessage args, out CommandStatus status)
            {
                // Each call opens its own connection to the pipe name built from PipeNameFormat
                // with an empty argument, and closes it when done.
                using (var pipe = new NamedPipeClientStream(".", string.Format(PipeNameFormat, string.Empty), PipeDirection.InOut))
                {
                    pipe.Connect(60000);
                    // SerializeRequest frames the command and body the same way the agents do.
                    byte[] request = SerializeRequest(cmd, args.ToByteArray());
                    pipe.Write(request, 0, request.Length);
                    pipe.Flush();
                    // The header has a fixed size and carries the status and the body size.
                    var header = DeserializeObject(ResponseHeader.Parser, ReadExactly(pipe, ResponseHeaderSize), Log);
                    status = (CommandStatus) header.Status;
                    // A negative size means no body, and then null is returned, as in the
                    // invalid-config test.
                    return header.SizeOfMessage < 0 ? null : ReadExactly(pipe, header.SizeOfMessage);
                }
            }

            /// <summary>
            /// Read may return fewer bytes than asked, so it loops until size bytes are in; a
            /// return of 0 means the pipe closed early, which fails the test.
            /// </summary>
            private static byte[] ReadExactly(Stream stream, int size)
            {
                var buffer = new byte[size];
                for (int read = 0, n; read < size; read += n)
                {
                    n = stream.Read(buffer, read, size - read);
                    Assert.True(n > 0, "pipe closed early");
                }
                return buffer;
            }
        }
    }
}
