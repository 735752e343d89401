using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Com.Ralbevel.Ee.Dto.Pb;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The app agent started in standalone mode by the profiler host example (run as its own process,
    /// as the profiler loads the agent into the application), reporting to the controller stand-in.
    /// </summary>
    public class ProfilerHostTests : IDisposable
    {
        private readonly int _port;
        private readonly ControllerServer _controller;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ProfilerHostTests-" + Guid.NewGuid());

        public ProfilerHostTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _controller = new ControllerServer(_port, "customer1", "secret");
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _controller.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void TheOtelPluginBesideTheAgentTagsTheRootSpanWithTheRequestsBusinessTransaction()
        {
            string output = RunHost("OtelBridgeInBT", 0);

            Assert.Matches("OtelBridgeInBT: root: torlelin.app.name=HostApp, torlelin.tier.name=HostTier, torlelin.bt.name=/orders/place, "
                + "torlelin.request.guid=[0-9a-f-]{36}; child: no tags", output);
        }

        [Fact]
        public void ErrorRequestsOfARegisteredBusinessTransactionReachTheControllerAsErrorSnapshots()
        {
            RunHost("ErrorRequests", 12);

            StubNode node = _controller.Applications.Single().Nodes.Single();
            var snapshots = node.Reports.Where(r => r.Path.EndsWith("/snapshotdata_PB_"))
                .SelectMany(r => PayloadEntries.Read(r.RawBody).Where(e => e.Key == "request-segment-data"))
                .SelectMany(e => RequestSegmentDataList.Parser.ParseFrom(e.Value).RequestsegmentdataList).ToList();
            Assert.NotEmpty(snapshots);
            Assert.All(snapshots, s =>
            {
                Assert.Equal(node.Id, s.ApplicationComponentNodeId);
                Assert.Equal("ERROR_SAMPLING", s.DeepDivePolicy);
                Assert.Equal("InvalidOperationException: order store unavailable", s.ErrorSummary);
            });
        }

        private string RunHost(string call, int staySeconds)
        {
            string config = Path.Combine(_folder, "standalone.json");
            File.WriteAllText(config, "{ \"controller\": { \"host\": \"127.0.0.1\", \"port\": " + _port
                + ", \"account\": \"customer1\", \"password\": \"secret\", \"ssl\": false },"
                + " \"application\": { \"name\": \"HostApp\", \"tier\": \"HostTier\", \"node\": \"HostNode\" } }");
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfilerHost.exe") + "\" --standalone \""
                + config + "\" HostApp --call " + call + " --stay " + staySeconds)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = _folder,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var host = Process.Start(start))
            {
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
                return output;
            }
        }
    }
}
