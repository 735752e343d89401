using System;
using System.Linq;
using Com.Ralbevel.Ee.Dto.Pb;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.controller.api.constants;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The profiler host example plays methods the controller's rules name (custom POCO entry
    /// points, a service endpoint, an information point, a data gatherer) and error messages logged
    /// through NLog and Serilog inside a request; the agent reports them to the controller stand-in.
    /// The run stays 75 s: the information point is seen only in the per-minute metrics.
    /// </summary>
    public class CustomRulesAndLoggerTests : IClassFixture<CustomRulesAndLoggerTests.Run>
    {
        public sealed class Run : IDisposable
        {
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(controller =>
            {
                // Keys are type+nested-class.method names and values are the names the rules give.
                // Reconcile and Quote each carry two rules, so the tests can see a service
                // endpoint inside its own BT and gathered data in Quote's snapshot.
                controller.PocoEntryPoints.Add("ProfilerHost.Calls+OrderImporter.Import", "Order Import");
                controller.PocoEntryPoints.Add("ProfilerHost.Calls+OrderImporter.Reconcile", "Order Reconcile");
                controller.ServiceEndpoints.Add("ProfilerHost.Calls+OrderImporter.Reconcile", "Reconcile Service");
                controller.InfoPoints.Add("ProfilerHost.Calls+OrderImporter.Weigh", "Parcel Weight");
                controller.PocoEntryPoints.Add("ProfilerHost.Calls+OrderImporter.Quote", "Order Quote");
                controller.DataGatherers.Add("ProfilerHost.Calls+OrderImporter.Quote", "Order Quote");
            }, 75, "LoggerMessages", "PocoEntry", "ServiceEndpoint", "InfoPoint", "GatheredQuote");

            public bool Registered(string name)
            {
                // Matches on the path suffix and a substring of the body, so a name counts as
                // registered if it appears anywhere in any registration request.
                return Host.Controller.Received.Any(r => r.Path.EndsWith("/btregistration_PB_") && r.Body.Contains(name));
            }

            public string Posted(string path)
            {
                // Every body posted to the endpoint, in the order received, with one line break
                // between posts.
                return string.Join("\n", Host.Controller.Received.Where(r => r.Path.EndsWith("/" + path)).Select(r => r.Body));
            }

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private readonly Run _run;

        public CustomRulesAndLoggerTests(Run run)
        {
            _run = run;
        }

        [Fact]
        public void PocoEntryPointIsABtNamedByItsRule()
        {
            Assert.Contains("PocoEntry: 5 orders imported", _run.Host.Output);
            Assert.Contains("Name [Order Import] Type [POCO] Custom [True]", _run.Host.Output);
            Assert.True(_run.Registered("Order Import"));
        }

        [Fact]
        public void ServiceEndpointInsideItsBtIsRegistered()
        {
            Assert.True(_run.Registered("Order Reconcile"));
            // The service endpoint is registered with its entry type after a colon.
            Assert.True(_run.Registered("Reconcile Service:POCO"));
        }

        [Fact]
        public void DataGathererPutsTheCustomerIntoTheSnapshotOfItsBt()
        {
            Assert.Contains("GatheredQuote: quote for ACME Ltd", _run.Host.Output);
            StubNode node = _run.Host.Controller.Applications.Single().Nodes.Single();
            // Each snapshot report is split into payload entries. Only request-segment-data
            // entries are parsed as RequestSegmentDataList and flattened into segments.
            var snapshots = node.Reports.Where(r => r.Path.EndsWith("/snapshotdata_PB_"))
                .SelectMany(r => PayloadEntries.Read(r.RawBody).Where(e => e.Key == "request-segment-data"))
                .SelectMany(e => RequestSegmentDataList.Parser.ParseFrom(e.Value).RequestsegmentdataList).ToList();
            // The gatherer stores Quote's first argument under the name Parameter 0, in brackets.
            Assert.Contains(snapshots, s => s.BusinessData.Any(d => d.Name == "Parameter 0" && d.Value == "[ACME Ltd]"));
        }

        [Fact]
        public void InfoPointReportsItsCallsAndItsCustomMetric()
        {
            Assert.Contains("InfoPoint: 126 kg weighed", _run.Host.Output);
            // Information point ids are given by the agent, so the pattern accepts any number
            // after IP:.
            Assert.Matches("name=\"BTM\\|IPs\\|IP:[0-9]+\\|Calls per Minute\"", _run.Posted("metricregistration"));
            Assert.Matches("name=\"BTM\\|IPs\\|IP:[0-9]+\\|Parameter 0\"", _run.Posted("metricregistration"));
        }

        [Fact]
        public void InfoPointAverageCpuStaysPerNode()
        {
            // Needs no run: an information point's Average CPU metric is generated with an
            // INDIVIDUAL cluster rollup.
            Assert.Equal(MetricClusterRollupType.INDIVIDUAL, MetricCounterUtil.generateMetricIdentifier("BTM|IPs|IP:1|Average CPU Used (ms)", InfoPointPerformanceCounterType.AVERAGE_CPU_USED).getClusterRollupType());
        }

        [Fact]
        public void NLogAndSerilogErrorsAreTheRequestsErrorsByLevelOrException()
        {
            Assert.Contains("LoggerMessages: /logs/errors 200", _run.Host.Output);
            Assert.True(_run.Registered(".NET Logger Fatal Messages"));
            Assert.True(_run.Registered(".NET Logger Error Messages"));
            // An exception logged with an error message is registered under its type name, next to
            // the two level-named error kinds.
            Assert.True(_run.Registered("System.Collections.Generic.KeyNotFoundException"));
        }
    }
}
