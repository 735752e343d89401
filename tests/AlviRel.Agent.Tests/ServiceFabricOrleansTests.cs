using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Service Fabric remoting, Orleans grain calls, remoting dispatch in mscorlib and Ampla's script
    /// builder played by the profiler host example: the exits carry the correlation the called side's
    /// entry continues, and their backends and BTs reach the controller stand-in.
    /// </summary>
    public class ServiceFabricOrleansTests : IClassFixture<ServiceFabricOrleansTests.Run>
    {
        public sealed class Run : IDisposable
        {
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(12, null, "ServiceFabricOrder", "OrleansGrainCalls", "RemotingMscorlibSum", "AmplaScriptNamespaces");

            /// <summary>
            /// Newline-joined bodies of every btregistration_PB_ post; the result is empty when
            /// there were none.
            /// </summary>
            internal string Registration => string.Join("\n", Host.Controller.Received.Where(r => r.Path.EndsWith("/btregistration_PB_")).Select(r => r.Body));

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private readonly Run _run;

        public ServiceFabricOrleansTests(Run run)
        {
            _run = run;
        }

        [Fact]
        public void ServiceFabricExitsAreReportedAgainstTheCalledServicesWhoseEntriesContinueOnlyFromTheirHeader()
        {
            string received = Received("ServiceFabricOrder");
            Assert.StartsWith("order(reserved book cart book cart book) headers: ", received);
            foreach (string service in new[] { "fabric:/Shop/CartActorService", "fabric:/Shop/CartActorServiceV2", "fabric:/Shop/Inventory" })
            {
                // Each called service's header holds an appId token running up to "*esubtype=Azure
                // Service Fabric*cidto="; \S* spans the rest of that token and \* matches a
                // literal star.
                Assert.Matches(service + "=appId=\\S*esubtype=Azure Service Fabric\\*cidto=", received);
                Assert.Matches("URL\\W*" + service + "\\W*Azure Service Fabric", _run.Registration);
            }
            Assert.Contains("/fabric/order", _run.Registration);
            // Takes the guid from the first "*guid=" in the output. The next assertion then checks
            // that this guid is absent after the uncorrelated request's marker. If the marker is
            // missing, IndexOf gives -1, Substring throws, and the test fails.
            string orderGuid = Regex.Match(received, "\\*guid=([0-9a-f-]+)").Groups[1].Value;
            Assert.DoesNotContain(orderGuid, received.Substring(received.IndexOf(" uncorrelated request's BT: ")));
        }

        [Fact]
        public void OrleansGrainCallsCarryTheCorrelationToTheSiloAndItsFailureIsReported()
        {
            string received = Received("OrleansGrainCalls");
            Assert.StartsWith("left 1, Out of stock: book headers: ", received);
            // Exactly two space-separated tokens must be correlation headers with the Orleans
            // subtype.
            Assert.Equal(2, received.Split(' ').Count(h => h.StartsWith("appId=") && h.Contains("*esubtype=Orleans*cidto=")));
            Assert.Matches("Address\\W*127.0.0.1:30000", _run.Registration);
            Assert.Contains("System.InvalidOperationException", _run.Registration);
        }

        [Fact]
        public void RemotingDispatchInMscorlibStartsABusinessTransactionNamedAfterTheMessagesUri()
        {
            Assert.Equal("15", Received("RemotingMscorlibSum"));
            Assert.Contains("HostStackBuilderSink./Calculator.Sum", _run.Registration);
        }

        [Fact]
        public void AmplaPatchTakesTheAgentsNamespaceOutOfTheScriptsNamespaces()
        {
            Assert.Equal("System.Text", Received("AmplaScriptNamespaces"));
        }

        private string Received(string call)
        {
            // Single throws unless exactly one line starts with the call's prefix, so a missing or
            // repeated result fails the test.
            return _run.Host.Output.Split('\n').Single(l => l.StartsWith(call + ": ")).Substring(call.Length + 2).TrimEnd('\r');
        }
    }
}
