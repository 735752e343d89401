extern alias agent;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AlviRel.Agent.Conf;
using ControllerStub;
using Xunit;
using AgentCommunicator = agent::AlviRel.Agent.Communication.IPC.AgentCommunicator;
using AgentConfiguration = agent::AlviRel.Agent.Configuration;
using DotNetAgent = agent::com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
using SensitiveDataScrubber = agent::com.alvirel.ee.agent.util.scrub.SensitiveDataScrubber;
using StandaloneAgentConfiguration = agent::AlviRel.Agent.StandaloneAgentConfiguration;

namespace AlviRel.Coordinator.Tests
{
    /// <summary>
    /// The app agent in coordinator mode against AlviRel.Coordinator.exe in console mode
    /// and the controller stand-in. (Here, not in the agent's tests: the coordinator's pipe is one
    /// per machine, and this assembly's tests run one after another.)
    /// </summary>
    public class CoordinatorModeAgentTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "AlviRelCoordinatorMode" + Guid.NewGuid().ToString("N"));
        private readonly Process _watched = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false });
        private readonly Process _exiting = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false });
        private readonly ControllerServer _controller;
        private readonly int _port;
        private Process _coordinator;

        public CoordinatorModeAgentTests()
        {
            _port = InstanceCounterTests.FreePort();
            _controller = new ControllerServer(_port, "customer1", "secret");
            Directory.CreateDirectory(Path.Combine(_root, "Config"));
        }

        public void Dispose()
        {
            DotNetAgent.Communicator = null;
            DotNetAgent.Configuration = null;
            foreach (var process in new[] { _exiting, _watched })
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
            if (_coordinator != null && !_coordinator.WaitForExit(20000))
            {
                _coordinator.Kill();
            }
            _controller.Dispose();
            Directory.Delete(_root, true);
        }

        [Fact]
        public void AgentGetsItsConfigurationAndRegistersItsNodeOverThePipe()
        {
            // The entry the coordinator finds this process by: its program's name on the command line.
            string executable = Path.GetFileName(Environment.GetCommandLineArgs()[0]);
            StartCoordinator("<alvirel-agent>" +
                $"<controller host='127.0.0.1' port='{_port}'><application name='SampleApp' /><account name='customer1' password='secret' /></controller>" +
                "<machine-agent><perf-counters enabled='false' /><historical-nodes update-interval-in-secs='1' /></machine-agent>" +
                $"<app-agents><standalone-applications><standalone-application executable='{executable}'><tier name='HostTier' /></standalone-application></standalone-applications></app-agents>" +
                "</alvirel-agent>");

            // As LifetimeManager starts the agent when the profiler names no standalone configuration.
            DotNetAgent.Communicator = new AgentCommunicator(validatePipeOwnership: false);
            var configuration = new AgentConfiguration(new StandaloneAgentConfiguration(), new SensitiveDataScrubber());
            DotNetAgent.Configuration = configuration;

            Assert.True(configuration.Enabled);
            Assert.Equal("HostTier", configuration.TierName);
            Assert.Equal("SampleApp", configuration.ApplicationName);
            Assert.Equal(_port, configuration.Controller.Port);

            // The node the controller assigned, to be marked historical once its process exits.
            DotNetAgent.Communicator.RegisterNode(_exiting.Id, 42, true);
            _exiting.Kill();

            Assert.True(SpinWait.SpinUntil(() => _controller.HistoricalNodes.Contains(42L), 30000));
        }

        private void StartCoordinator(string config)
        {
            _coordinator = StartCoordinator(_root, config, _watched, _exiting);
        }

        /// <summary>
        /// The coordinator in console mode, watching the given processes, once it is ready. Its registry
        /// is the folder registry under the root.
        /// </summary>
        internal static Process StartCoordinator(string root, string config, params Process[] watched)
        {
            File.WriteAllText(Path.Combine(root, "Config", "config.xml"), config);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlviRel.Coordinator.exe");
            var info = new ProcessStartInfo("mono", $"\"{exe}\" {string.Join(" ", watched.Select(p => p.Id))}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe)
            };
            info.EnvironmentVariables[ConfigurationLoader.DotNetAgentFolder] = root;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            Process coordinator = Process.Start(info);
            string line;
            while ((line = coordinator.StandardOutput.ReadLine()) != null && !line.StartsWith("Coordinator Service ready"))
            {
            }
            Assert.NotNull(line);
            return coordinator;
        }
    }
}
