using System;
using System.Linq;
using System.Text;
using Com.Ralbevel.Ee.Dto.Pb;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The profiler host example runs HTTP and ADO.NET exit calls inside ASP.NET requests; the agent
    /// correlates the HTTP calls, resolves their backends and reports them to the controller stand-in.
    /// </summary>
    public class ExitCallTests : IClassFixture<ExitCallTests.Run>
    {
        public sealed class Run : IDisposable
        {
            /// <summary>
            /// The same 75 s length as the other shared runs, with null for the extra properties.
            /// </summary>
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(75, null, "HttpExits", "AdoNetExits", "HttpForwarded");

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private readonly ProfilerHostRun _run;
        private readonly StubApplication _application;

        public ExitCallTests(Run run)
        {
            _run = run.Host;
            _application = _run.Controller.Applications.Single();
        }

        [Fact]
        public void HttpExitsCarryTheCorrelationHeaderAndAreReportedAgainstTheirBackend()
        {
            string received = Received("HttpExits");
            // Each HTTP client style (WebRequest, BeginGetResponse, HttpClient) reaches the
            // listener with a correlation header that starts with appId=.
            Assert.Contains("/webrequest ralbevelheader=appId=", received);
            Assert.Contains("/beginget ralbevelheader=appId=", received);
            Assert.Contains("/httpclient ralbevelheader=appId=", received);
            Assert.Contains("|Exit Call:HTTP|To:{[UNRESOLVED][" + ListenerBackend(received).Id + "]}|Calls per Minute", Posted("metrics_PB_"));
        }

        [Fact]
        public void AForwardedUpstreamHeaderIsLeftAndTheNextRequestIsStillAnExitCall()
        {
            string received = Received("HttpForwarded");
            // A request that already carries an upstream header keeps it as is, while the next
            // plain request gets the agent's own header.
            Assert.Contains("/forwarded ralbevelheader=upstream ", received);
            Assert.Contains("/plain ralbevelheader=appId=", received);
            Assert.Contains("|Exit Call:HTTP|To:{[UNRESOLVED][" + ListenerBackend(received).Id + "]}|Calls per Minute", Posted("metrics_PB_"));
        }

        [Fact]
        public void AdoNetExitsAreReportedAgainstTheConnectionStringsBackendWithTheirSqlMasked()
        {
            // The backend is named from the connection string's server, port and database.
            StubBackend sqlServer = _application.Backends.Single(b => b.Name == @"tcp:127.0.0.1\SQLEXPRESS,1-Sales");
            Assert.Equal("ADODOTNET", sqlServer.ExitPointType);
            Assert.Contains("|Exit Call:ADODOTNET|To:{[UNRESOLVED][" + sqlServer.Id + "]}|Errors per Minute", Posted("metrics_PB_"));
            // Walks snapshot reports to segments, then to their exit calls, collecting each call's
            // detail string.
            var details = _run.Controller.Received.Where(r => r.Path.EndsWith("/snapshotdata_PB_"))
                .SelectMany(r => PayloadEntries.Read(r.RawBody).Where(e => e.Key == "request-segment-data"))
                .SelectMany(e => RequestSegmentDataList.Parser.ParseFrom(e.Value).RequestsegmentdataList)
                .SelectMany(s => s.SnapshotExitCalls).Select(c => c.DetailString).ToList();
            // Literal values appear as ?, while a named parameter such as @CUSTOMER is kept.
            Assert.Contains("INSERT INTO ORDERS VALUES (?, ?)", details);
            Assert.Contains("SELECT TOTAL FROM INVOICES WHERE NUMBER = ?", details);
            Assert.Contains("SELECT COUNT(*) FROM ORDERS WHERE CUSTOMER = @CUSTOMER", details);
            // No body sent to any endpoint may carry the literal values or credentials the calls
            // used.
            Assert.DoesNotContain(_run.Controller.Received, r => new[] { "A-17", "alice", "s3cr3t" }.Any(Encoding.UTF8.GetString(r.RawBody).Contains));
        }

        [Fact]
        public void NanosecondTimesReachTheMillisecondAverageOfAHolderWithoutANanosecondAverage()
        {
            var responseTime = new AverageMetricAggregator();
            var holder = new GeneralPerformanceDataHolder(responseTime, new SumMetricAggregator(), new SumMetricAggregator());
            // A time of 2,000,000 ns is reported to a holder that has no nanosecond average and
            // arrives as 2 in the millisecond average.
            holder.reportMetrics(true, 2000000, 1, 0, true, 2000000, 2000000);
            Assert.Equal(2, responseTime.aggregate().getSum());
        }

        [Fact]
        public void AnAppLevelMonitoringFlagThatIsNotABooleanKeepsTheDefault()
        {
            var props = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string>();
            props.put(ExitCallMonitoringConfiguration.DISABLE_APP_LEVEL_EXIT_CALL_MONITORING, "yes");
            // The value yes is not a boolean, so the flag keeps its default, which this assert
            // shows to be true.
            Assert.True(new ExitCallMonitoringConfiguration(props, null, null).isAppLevelExitCallMonitoringDisabled());
        }

        /// <summary>
        /// What the listener of the call received, after its address.
        /// </summary>
        private string Received(string call)
        {
            // Single requires exactly one output line for the call; cutting the "call: " prefix
            // leaves the listener address and what it received.
            return _run.Output.Split('\n').Single(l => l.StartsWith(call + ": ")).Substring(call.Length + 2);
        }

        private StubBackend ListenerBackend(string received)
        {
            // A backend matches when the received text starts with its name followed by ": ";
            // Single fails if no backend or more than one matches.
            return _application.Backends.Single(b => b.ExitPointType == "HTTP" && received.StartsWith(b.Name + ": "));
        }

        private string Posted(string endpoint)
        {
            // Raw bodies are decoded as UTF-8 and joined with no separator.
            return string.Concat(_run.Controller.Received.Where(r => r.Path.EndsWith("/" + endpoint)).Select(r => Encoding.UTF8.GetString(r.RawBody)));
        }
    }
}
