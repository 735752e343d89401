using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using AlviRel.Agent.Communication;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.MachineAgent;
using AlviRel.Coordinator.MachineAgent.Events;
using AlviRel.Coordinator.MachineSnapshot;
using AlviRel.Utils.Communication;
using com.alvirel.ee.agent.commonservices.eventgeneration.events;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.systemagent;
using com.alvirel.ee.agent.systemagent.components.monitormanager.managed;
using RawMetricIdentifier = com.alvirel.ee.controller.api.dto.RawMetricIdentifier;
using RawMetricValue = com.alvirel.ee.controller.api.dto.RawMetricValue;
using AlviRel.Log;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
using ControllerStub;
using Xunit;

namespace AlviRel.Coordinator.Tests.MachineAgent
{
    /// <summary>
    /// The machine agent as the coordinator starts it (InitManagers with config.xml naming the
    /// controller stand-in).
    /// </summary>
    public class MachineAgentJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test its own root.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "AlviRelMachineAgent" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can put back the process-wide environment variable as it was before the
        /// test.
        /// </summary>
        private readonly string _previousFolder = Environment.GetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder);
        private readonly int _port;
        /// <summary>
        /// Not readonly: StartControllerStub disposes it and the re-registration test replaces it
        /// on the same port.
        /// </summary>
        private ControllerServer _controller;
        /// <summary>
        /// Set only by StartControllerStub; Dispose kills it when present.
        /// </summary>
        private Process _stub;

        public MachineAgentJobsTests()
        {
            int port = InstanceCounterTests.FreePort();
            _port = port;
            _controller = new ControllerServer(port, "customer1", "secret-key");
            Directory.CreateDirectory(Path.Combine(_root, "Config"));
            File.WriteAllText(Path.Combine(_root, "Config", "config.xml"),
                ConfigurationLoaderTests.SampleConfig.Replace("8090", port.ToString()));
            // The config must be written and the folder named before any InitManagers call.
            Environment.SetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder, _root);
        }

        public void Dispose()
        {
            // CoordinatorService.Instance is shared by every test, so the disabled status set by
            // the stop-reporting test is cleared and the manager stopped here.
            CoordinatorService.SetMachineAgentDisabledStatus(false);
            // The manager is null if a test failed before InitManagers.
            CoordinatorService.Instance.MachineAgentManager?.stop();
            _controller.Dispose();
            if (_stub != null)
            {
                _stub.Kill();
                _stub.WaitForExit();
            }
            Environment.SetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder, _previousFolder);
        }

        [Fact]
        public void RegistrationSetsMachineIdAndAccountKeyAndTheAgentStarts()
        {
            CoordinatorService.Instance.InitManagers(true, true);

            // This request shows the agent got past registration, so the registration request is
            // already among those received.
            Assert.True(SpinWait.SpinUntil(() => _controller.Received.Any(r => r.Path.EndsWith("/multiAppAppWideConfiguration_PB_")), 20000));
            var registration = _controller.Received.First(r => r.Path.EndsWith("/systemagentregistration"));
            Assert.Contains("<application-name name=\"SampleApp\"", registration.Body);
            // The version sent must equal the coordinator assembly's file version.
            Assert.Contains("<agent-version>" + typeof(CoordinatorService).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>().Version + "</agent-version>", registration.Body);
            Assert.False(string.IsNullOrEmpty(AgentContext.MachineID));
            Assert.Equal("secret-key", CoordinatorService.Instance.MachineAgentManager.getAccountKey());
            // The machine ID the agent received at registration appears in the path of the time
            // request.
            Assert.Contains(_controller.Received, r => r.Path == "/controller/instance/" + AgentContext.MachineID + "/current-time");
        }

        [Fact]
        public void AssignedConfigurationIsPulledBackedUpAndLoaded()
        {
            string configFile = Path.Combine(_root, "Config", "config.xml");
            string template = Path.Combine(_root, "template.xml");
            // The template differs from the current config only in the application name, so the
            // change of name shows which file was loaded.
            File.WriteAllText(template, File.ReadAllText(configFile).Replace("SampleApp", "AssignedApp"));
            // The stub program serves the template as this machine's deployer configuration.
            StartControllerStub("--deployer-config " + Environment.MachineName + "=" + template);
            CoordinatorService.Instance.InitManagers(true, true);

            CoordinatorService.Instance.PullDeployerConfigFromController();

            // The machine agent's configuration poll may have taken the assignment first and still be loading it.
            Assert.True(SpinWait.SpinUntil(() => Configuration.Instance.ApplicationNames?.ContainsKey("assignedapp") == true, 10000));
            Assert.Contains("AssignedApp", File.ReadAllText(configFile));
            // Exactly one config-*.xml backup exists anywhere under Config, and it holds the
            // previous content with SampleApp.
            Assert.Contains("SampleApp", File.ReadAllText(Directory.GetFiles(Path.Combine(_root, "Config"), "config-*.xml", SearchOption.AllDirectories).Single()));
        }

        [Fact]
        public void AnAssignedConfigurationWhoseBackupFailedIsSavedOnTheNextPull()
        {
            string configFile = Path.Combine(_root, "Config", "config.xml");
            _controller.AssignDeployerConfiguration(Environment.MachineName, File.ReadAllText(configFile).Replace("SampleApp", "AssignedApp"));
            CoordinatorService.Instance.InitManagers(false, true);
            // A file where the backup folder belongs makes the backup fail once.
            string backupFolder = Path.Combine(_root, "Config", "Backup");
            // A plain file at the Backup path, so the first pull must return false.
            File.WriteAllText(backupFolder, string.Empty);
            // The file is removed right after, so only this first pull fails.
            Assert.False(ConfigurationDeploymentManager.PullDeployerConfigFromController());
            File.Delete(backupFolder);

            // The assignment is still pending and is saved by this second pull.
            Assert.True(ConfigurationDeploymentManager.PullDeployerConfigFromController());

            Assert.Contains("AssignedApp", File.ReadAllText(configFile));
        }

        [Fact]
        public void NodesOfAnExitedProcessAreMarkedHistorical()
        {
            StartAndRegister();
            // Process 4711 owns node 17; marking it dead makes the node due to be reported as
            // historical.
            HistoricalNodeUpdater.RegisterNodeForPurging(4711, 17);
            HistoricalNodeUpdater.MarkProcessDead(4711);

            new HistoricalNodeUpdater().run();

            // The updater the agent scheduled may have taken the node first and still be sending it.
            Assert.True(SpinWait.SpinUntil(() => _controller.HistoricalNodes.Contains(17L), 10000));
        }

        [Fact]
        public void StopReportingFromTheControllerDisablesTheMachineAgent()
        {
            // The stub program's --stop-reporting option makes the controller reply that the
            // machine agent should stop reporting.
            StartControllerStub("--stop-reporting true");

            CoordinatorService.Instance.InitManagers(true, true);

            // Disabling happens asynchronously after InitManagers, hence the wait.
            Assert.True(SpinWait.SpinUntil(() => CoordinatorService.Instance.MachineAgentManager.MachineAgentDisabled, 20000));
        }

        [Fact]
        public void MachineAgentStartedEventArrives()
        {
            StartAndRegister();
            // One INFO agent-status event, which should reach the controller unchanged.
            var timeslice = new EventsForTimeslice(DateTime.UtcNow);
            timeslice.setApplicationEvents(new List<AgentEventData>
            {
                new AgentEventData(1000L, NotificationSeverity.INFO, EventType.AGENT_STATUS, new ADHashMap<string, string>(), "Machine Agent Started")
            });

            Assert.True(new EventSender(CoordinatorService.Instance.MachineAgentManager).publish(timeslice));

            var payload = new ProtobufPayload();
            // The last events request's raw body is a ProtobufPayload whose "agent-events" value
            // parses as ProtocolBufferAgentEventData.
            payload.Deserialize(new MemoryStream(_controller.Received.Last(r => r.Path.EndsWith("/events_PB_")).RawBody));
            var events = Com.Ralbevel.Ee.Dto.Pb.ProtocolBufferAgentEventData.Parser.ParseFrom(payload.GetFirstValueByKey("agent-events"));
            Assert.Equal("Machine Agent Started", events.AgentedList.Single().Summary);
        }

        [Fact]
        public void MetricsAreRegisteredThenSentWithTheirIds()
        {
            StartAndRegister();
            var sender = new SystemAgentMetricSender(null, LogManager.GetLogger("MachineAgentJobsTests"), 0, "127.0.0.1", AgentContext.MachineID, AgentType.MACHINE_AGENT, null, null);
            var metric = new AgentRawMetricData();
            metric.setMetricIdentifier(new AgentRawMetricIdentifier("Hardware Resources|CPU|%Busy", MetricAggregatorType.AVERAGE, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER));
            metric.setMetricValue(new RawMetricValue(42, 1, 42, 42, 42));

            // Registration returns the metrics with identifiers carrying an id from the
            // controller; those returned objects are what get published.
            IList<AgentRawMetricData> registered = sender.registerMetrics(new List<AgentRawMetricData> { metric }, null);
            sender.publish(new MetricsForTimeslice(DateTime.UtcNow, new RawMetrics(registered.ToArray(), AgentRawMetricData.EMPTY_ARRAY)));

            long id = registered.Single().getMetricIdentifier().getId();
            Assert.True(id > 0);
            var payload = new ProtobufPayload();
            payload.Deserialize(new MemoryStream(_controller.Received.Last(r => r.Path.EndsWith("/metrics_PB_")).RawBody));
            // The id inside the sent "metric" value must match the one assigned at registration,
            // showing that metrics are sent by id.
            Assert.Equal(id, Com.Ralbevel.Ee.Dto.Pb.RawMetricDataList.Parser.ParseFrom(payload.GetFirstValueByKey("metric")).RawmetricdataList.Single().MetricIdentifier.Id);
        }

        [Fact]
        public void AMetricIdentifierEqualsOnlyOneWithTheSameHash()
        {
            var named = new RawMetricIdentifier(5);
            named.setName("Hardware Resources|CPU|%Busy");
            var unnamed = new RawMetricIdentifier(5);

            // Two identifiers with id 5, one named and one not: whichever way Equals is called, it
            // must agree with whether their hash codes match.
            Assert.Equal(named.Equals(unnamed), named.GetHashCode() == unnamed.GetHashCode());
            Assert.Equal(unnamed.Equals(named), named.GetHashCode() == unnamed.GetHashCode());
        }

        [Fact]
        public void MachineSnapshotsArriveWithTheRunningProcesses()
        {
            StartAndRegister();
            var reporter = new MachineSnapshotReporter();
            var skewHandler = new SystemAgentControllerTimeSkewHandler(LogManager.GetLogger("MachineAgentJobsTests"), "127.0.0.1", _port, AgentContext.MachineID, false);
            // One collection pass fills the reporter, and the reporter's run below sends what it
            // holds.
            new MachineSnapshotPeriodicCollector(new MachineSnapshotCollector(new ProcessDataSource(false, null), skewHandler), reporter).run();

            reporter.run();

            var payload = new ProtobufPayload();
            payload.Deserialize(new MemoryStream(_controller.Received.Last(r => r.Path.EndsWith("/snapshotdata_PB_")).RawBody));
            var snapshot = MachineSnapshotDataList.Parser.ParseFrom(payload.GetFirstValueByKey("machine-snapshot-data")).MachineSnapshotDataList_.Single();
            // The snapshot contents are a gzip-compressed DotNetMachineSnapshotState.
            var state = DotNetMachineSnapshotState.Parser.ParseFrom(new GZipStream(new MemoryStream(snapshot.MachineSnapshotContents.CompressedData.ToByteArray()), CompressionMode.Decompress));
            // The coordinator's own process (here the test's) among the running processes, with its memory.
            Process self = Process.GetCurrentProcess();
            Assert.Contains(state.ProcessInfo, p => p.ProcessId == self.Id && p.ProcessName == self.ProcessName && p.MemoryUsage > 0);
        }

        [Fact]
        public void AControllerThatLostTheMachineAsksItToRegisterAgain()
        {
            StartAndRegister();
            var channel = CoordinatorService.Instance.MachineAgentManager.getRegistrationChannel();
            // While the controller knows the machine, no re-registration is requested.
            Assert.Null(channel.checkIfReregistrationRequested());

            _controller.Dispose();
            _controller = new ControllerServer(_port, "customer1", "secret-key");

            // The check now returns a request, and the request does not ask to move the node.
            Assert.False(channel.checkIfReregistrationRequested().isMoveNode());
        }

        /// <summary>
        /// The controller stand-in's program, with the options given, in place of the stand-in held here.
        /// </summary>
        private void StartControllerStub(string options)
        {
            // Frees the port for the stub program.
            _controller.Dispose();
            _stub = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ControllerStub.exe") + " --port " + _port + " --account customer1 --key secret-key " + options)
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the stub prints its first line, taken to mean it is listening.
            _stub.StandardOutput.ReadLine();
        }

        private void StartAndRegister()
        {
            CoordinatorService.Instance.InitManagers(true, true);
            // Waits up to 20 s for the registration channel to exist and report itself registered;
            // the null check covers the time before the channel exists.
            Assert.True(SpinWait.SpinUntil(() => CoordinatorService.Instance.MachineAgentManager.getRegistrationChannel()?.isRegistered() ?? false, 20000));
        }
    }
}
