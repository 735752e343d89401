using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The app agent started by the profiler host example (standalone mode) against the controller
    /// stand-in, playing the WCF and remoting calls and the message-queue and cache calls once; what the
    /// agent sends to the stand-in is then looked at per group.
    /// </summary>
    public class ProfilerHostCallsTests : IClassFixture<ProfilerHostCallsTests.HostRun>
    {
        public sealed class HostRun : IDisposable
        {
            public readonly ControllerServer Controller;
            public readonly string Output;

            public HostRun()
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Controller = new ControllerServer(port, "customer1", "secret");
                string config = Path.Combine(Path.GetTempPath(), "profilerhost-" + port + ".json");
                File.WriteAllText(config, "{ \"controller\": { \"host\": \"127.0.0.1\", \"port\": " + port
                    + ", \"account\": \"customer1\", \"password\": \"secret\", \"ssl\": false },"
                    + " \"application\": { \"name\": \"HostApp\", \"tier\": \"HostTier\", \"node\": \"HostNode\" } }");
                string calls = string.Join(" ", new[] { "WcfFrontBack", "RemotingAdd", "RabbitMQPublishConsume", "RedisGetSet", "KafkaProduce" }.Select(c => "--call " + c));
                var start = new ProcessStartInfo("mono", "ProfilerHost.exe --standalone " + config + " HostApp " + calls + " --stay 25")
                {
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process host = Process.Start(start))
                {
                    Output = host.StandardOutput.ReadToEnd();
                    host.WaitForExit();
                }
                File.Delete(config);
            }

            public string Posted(string endpoint)
            {
                return string.Join("\n", Controller.Received.Where(r => r.Path.EndsWith("/" + endpoint, StringComparison.Ordinal))
                    .Select(r => Encoding.UTF8.GetString(r.RawBody)));
            }

            public void Dispose()
            {
                Controller.Dispose();
            }
        }

        private readonly HostRun _run;

        public ProfilerHostCallsTests(HostRun run)
        {
            _run = run;
        }

        [Fact]
        public void WcfAndRemotingCallsRegisterTheirEntryBusinessTransactionsAndReportTheirExitBackends()
        {
            Assert.Contains("WcfFrontBack: front(back(wcf))", _run.Output);
            Assert.Contains("RemotingAdd: 6", _run.Output);
            // Business transactions and the backends of their exit calls, both in btregistration_PB_.
            string registration = _run.Posted("btregistration_PB_");
            Assert.Contains("HostWcfService.Front", registration);
            Assert.Contains("HostServerSink.ProcessMessage", registration);
            Assert.Matches("Remote Address\\W*http://127.0.0.1:\\d+/HostWcf", registration);
            Assert.Matches("URL\\W*tcp://127.0.0.1:\\d+/Calculator", registration);
        }

        [Fact]
        public void QueueAndCacheCallsRegisterTheConsumersBusinessTransactionsAndReportTheirExitBackends()
        {
            Assert.Contains("RabbitMQPublishConsume: orders:order-1 shipping:order-1 audit:order-1", _run.Output);
            string registration = _run.Posted("btregistration_PB_");
            Assert.Contains("orders", registration);
            Assert.Contains("stock", registration);
            Assert.Matches("Host\\W*127.0.0.1:6379\\W*Redis Cache", registration);
            Assert.Matches("Topic Name\\W*events\\W*Kafka", registration);
        }
    }
}
