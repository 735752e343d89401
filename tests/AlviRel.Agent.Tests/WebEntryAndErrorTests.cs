using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The profiler host example runs ASP.NET requests (System.Web), an ASP.NET Core request and
    /// requests that log errors and throw; the agent registers their BTs, named from the URL, and
    /// the errors with the controller stand-in.
    /// </summary>
    public class WebEntryAndErrorTests : IClassFixture<WebEntryAndErrorTests.HostRun>
    {
        public sealed class HostRun : IDisposable
        {
            public readonly ControllerServer Controller;
            private readonly Process _host;
            private readonly string _config = Path.GetTempFileName();

            public HostRun()
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Controller = new ControllerServer(port, "customer1", "secret");
                File.WriteAllText(_config, "{ \"controller\": { \"host\": \"127.0.0.1\", \"port\": " + port + ", \"account\": \"customer1\", \"password\": \"secret\", \"ssl\": false },"
                    + " \"application\": { \"name\": \"WebApp\", \"tier\": \"WebTier\", \"node\": \"WebNode\" } }");
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfilerHost.exe");
                var info = new ProcessStartInfo("mono", $"\"{exe}\" --standalone \"{_config}\" WebApp --call AspNetRequests --call AspNetCoreRequest --call ErrorRequests --stay 60")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    WorkingDirectory = Path.GetDirectoryName(exe)
                };
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
                _host = Process.Start(info);
                _host.OutputDataReceived += (sender, e) => { };
                _host.BeginOutputReadLine();
            }

            /// <summary>
            /// True once a posted btregistration_PB_ body holds the text (names go out as UTF-8).
            /// </summary>
            public bool Registered(string text)
            {
                byte[] wanted = Encoding.UTF8.GetBytes(text);
                return SpinWait.SpinUntil(() => Controller.Received.ToList()
                    .Where(r => r.Path.EndsWith("/btregistration_PB_"))
                    .Any(r => Contains(r.RawBody, wanted)), 60000);
            }

            private static bool Contains(byte[] body, byte[] wanted)
            {
                for (int i = 0; i + wanted.Length <= body.Length; i++)
                {
                    int j = 0;
                    while (j < wanted.Length && body[i + j] == wanted[j])
                    {
                        j++;
                    }
                    if (j == wanted.Length)
                    {
                        return true;
                    }
                }
                return false;
            }

            public void Dispose()
            {
                if (!_host.HasExited)
                {
                    _host.Kill();
                }
                Controller.Dispose();
                File.Delete(_config);
            }
        }

        private readonly HostRun _run;

        public WebEntryAndErrorTests(HostRun run)
        {
            _run = run;
        }

        [Fact]
        public void AspNetRequestsAreBtsNamedByTheirFirstTwoSegmentsAndStatus500IsAnError()
        {
            Assert.True(_run.Registered("/shop/cart"));
            Assert.True(_run.Registered("/shop/orders"));
            Assert.True(_run.Registered("Internal Server Error : 500"));
        }

        [Fact]
        public void AspNetCoreRequestIsABt()
        {
            Assert.True(_run.Registered("/api/orders"));
        }

        [Fact]
        public void LoggedErrorsAndTheThrownExceptionAreErrors()
        {
            Assert.True(_run.Registered("/errors/logged"));
            Assert.True(_run.Registered(".NET Logger Error Messages"));
            Assert.True(_run.Registered("System.TimeoutException"));
            Assert.True(_run.Registered("System.InvalidOperationException"));
        }
    }
}
