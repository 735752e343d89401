using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AlviRel.Agent.Communication;
using AlviRel.Agent.Conf;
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
        private readonly string _root = Path.Combine(Path.GetTempPath(), "AlviRelMachineAgent" + Guid.NewGuid().ToString("N"));
        private readonly string _previousFolder = Environment.GetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder);
        private readonly ControllerServer _controller;

        public MachineAgentJobsTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _controller = new ControllerServer(port, "customer1", "key-1");
            Directory.CreateDirectory(Path.Combine(_root, "Config"));
            File.WriteAllText(Path.Combine(_root, "Config", "config.xml"),
                ConfigurationLoaderTests.SampleConfig.Replace("8090", port.ToString()));
            Environment.SetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder, _root);
        }

        public void Dispose()
        {
            CoordinatorService.Instance.MachineAgentManager?.stop();
            _controller.Dispose();
            Environment.SetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder, _previousFolder);
        }

        [Fact]
        public void RegistrationSetsMachineIdAndAccountKeyAndTheAgentStarts()
        {
            CoordinatorService.Instance.InitManagers(true, true);

            Assert.True(SpinWait.SpinUntil(() => _controller.Received.Any(r => r.Path.EndsWith("/multiAppAppWideConfiguration_PB_")), 20000));
            var registration = _controller.Received.First(r => r.Path.EndsWith("/systemagentregistration"));
            Assert.Contains("<application-name name=\"SampleApp\"", registration.Body);
            Assert.False(string.IsNullOrEmpty(AgentContext.MachineID));
            Assert.Equal("key-1", CoordinatorService.Instance.MachineAgentManager.getAccountKey());
            Assert.Contains(_controller.Received, r => r.Path == "/controller/instance/" + AgentContext.MachineID + "/current-time");
        }
    }
}
