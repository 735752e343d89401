/*
 * Runs a full coordinator-mode round against a controller stub: the test writes a service registry
 * key as files under a temporary root and a config.xml with one producer and one consumer
 * activity, starts the coordinator, then runs the profiler host through two custom-activity
 * rounds. The consumer line printed in the second round must show it continued the producer's
 * business transaction, and the stub must hold the tier, a custom backend and the BT registration.
 * Dispose stops the watched process, coordinator, stub and directory in that order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using AlviRel.Agent.Conf;
using ControllerStub;
using Xunit;

namespace AlviRel.Coordinator.Tests
{
    /// <summary>
    /// Custom activities (custom correlation) of config.xml, run by the profiler host example in
    /// coordinator mode: the coordinator instruments the producer and consumer methods (IPC 1) and gives
    /// the agent their rules under the same ids (IPC 2). The host runs as a Windows service's process,
    /// which config.xml names with its tier.
    /// </summary>
    public class CustomActivityTests : IDisposable
    {
        /// <summary>
        /// Producer and consumer share one correlation block; the producer's Queue identifier is
        /// read by calling Name on the invoked object.
        /// </summary>
        private const string Activities = "<activities>" +
            "<producer activity-type='WorkQueue'><instrumentation><class-name>ProfilerHost.HostWorkQueue</class-name><method-name>Send</method-name><match-type>MATCHES_CLASS</match-type></instrumentation>" +
            "<identifiers><identifier name='Queue'><data-gatherer-type>INVOKED</data-gatherer-type><transformer-type>GETTER_METHODS</transformer-type><getter-chain>Name</getter-chain></identifier></identifiers>" +
            Correlation + "</producer>" +
            "<consumer identify-transaction='true'><instrumentation><class-name>ProfilerHost.HostWorker</class-name><method-name>Handle</method-name><match-type>MATCHES_CLASS</match-type></instrumentation>" +
            Correlation + "</consumer>" +
            "</activities>";

        /// <summary>
        /// The correlation takes parameter 0 itself as the payload and carries the header through
        /// that object's Header field.
        /// </summary>
        private const string Correlation = "<correlation><payload-pointer name='item'><data-gatherer-type>POSITION</data-gatherer-type><position>0</position>" +
            "<transformer-type>GETTER_METHODS</transformer-type><getter-chain>this</getter-chain></payload-pointer>" +
            "<payload-operation><access-type>field</access-type><field-name>Header</field-name></payload-operation></correlation>";

        /// <summary>
        /// A unique directory per test instance, so runs never share Config or registry files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "AlviRelCustomActivity" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A long-running child process handed to StartCoordinator; Dispose kills it first.
        /// </summary>
        private readonly Process _watched = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false });
        private readonly ControllerServer _controller;
        private readonly int _port;
        private Process _coordinator;

        public CustomActivityTests()
        {
            _port = InstanceCounterTests.FreePort();
            _controller = new ControllerServer(_port, "customer1", "secret");
            Directory.CreateDirectory(Path.Combine(_root, "Config"));
        }

        public void Dispose()
        {
            _watched.Kill();
            // The coordinator gets up to 20 seconds to exit after the watched process is gone
            // before it is killed; it is null if the test failed before starting it.
            if (_coordinator != null && !_coordinator.WaitForExit(20000))
            {
                _coordinator.Kill();
            }
            _controller.Dispose();
            Directory.Delete(_root, true);
        }

        [Fact]
        public void ProducerExitCarriesItsBusinessTransactionToTheConsumerWhichContinuesIt()
        {
            // Under Mono every managed program's process is the runtime's (mono-sgen), so the service runs
            // the host through it.
            string key = Directory.CreateDirectory(Path.Combine(_root, "registry", "LocalMachine", "system", "currentcontrolset", "services", "hostservice")).FullName;
            // The service key is a directory under the test root whose values.xml holds an
            // expandable ImagePath: the current process's executable, then the host executable,
            // each quoted.
            new XElement("values", new XElement("value", new XAttribute("name", "ImagePath"), new XAttribute("type", "expand"),
                $"\"{Process.GetCurrentProcess().MainModule.FileName}\" \"{HostExecutable()}\""))
                .Save(Path.Combine(key, "values.xml"));
            _coordinator = CoordinatorModeAgentTests.StartCoordinator(_root, "<alvirel-agent>" +
                $"<controller host='127.0.0.1' port='{_port}'><application name='HostApp' /><account name='customer1' password='secret' /></controller>" +
                "<machine-agent><perf-counters enabled='false' /></machine-agent>" +
                "<app-agents>" + Activities +
                "<windows-services><windows-service name='HostService'><tier name='ServiceTier' /></windows-service></windows-services>" +
                "</app-agents></alvirel-agent>", _watched);

            // Two custom-activity rounds with a pause between them; only the last round's line is
            // checked.
            string output = RunHost("--call CustomActivities --call Pause --call CustomActivities --stay 1");

            // The second round, once the request's BT and the queue's backend are registered.
            string second = output.Split('\n').LastOrDefault(l => l.StartsWith("CustomActivities: ")) ?? string.Empty;
            // Example: 'handled order 7 in g1 btid=5, header
            // a*btid=5*guid=g1*esubtype=WorkQueue*cidto=' gives groups g1, 5, 5 and g1; the header
            // must also carry the WorkQueue subtype followed by a cidto key.
            Match header = Regex.Match(second, @"handled order 7 in (\S+) btid=(\d+), header \S*\*btid=(\d+)\*\S*\*guid=(\S+?)\*\S*esubtype=WorkQueue\*cidto=");
            Assert.True(header.Success, output);
            // The consumer ran in the request whose guid the producer wrote into the header.
            Assert.Equal(header.Groups[4].Value, header.Groups[1].Value);
            // The consumer's BT id equals the one the header carried, so it continued that
            // transaction rather than starting its own.
            Assert.Equal(header.Groups[3].Value, header.Groups[2].Value);
            StubApplication application = _controller.Applications.Single();
            Assert.Equal("ServiceTier", application.Nodes.Single().Tier.Name);
            // The producer's exit is registered as a CUSTOM backend whose name includes orders.
            Assert.Contains(application.Backends, b => b.Name.Contains("orders") && b.ExitPointType == "CUSTOM");
            // The stub recorded a protobuf BT registration naming the /shop/orders request.
            Assert.Contains(_controller.Received, r => r.Path.EndsWith("/btregistration_PB_") && r.Body.Contains("/shop/orders"));
        }

        private static string RunHost(string arguments)
        {
            // Output is redirected and read to the end before waiting, so the host cannot block on
            // a full pipe.
            var start = new ProcessStartInfo("mono", HostExecutable() + " " + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process host = Process.Start(start))
            {
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output;
            }
        }

        private static string HostExecutable()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test's base directory one parent at a time until a
            // stubs/ProfilerHost folder exists there.
            while (!Directory.Exists(Path.Combine(root, "stubs", "ProfilerHost")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            // The host is expected at its Debug net48 build output.
            return Path.Combine(root, "stubs", "ProfilerHost", "bin", "Debug", "net48", "ProfilerHost.exe");
        }
    }
}
