/*
 * Runs nine exit and entry scenarios in the profiler host with the startup snapshot policy on,
 * then checks backends, BT registrations and snapshot exit calls on the stub controller. Each
 * helper looks up one thing. Backend finds a single backend by type and name, and ExitCall finds
 * the first snapshot exit call with an exact detail string. Received gets a scenario's output line
 * without the line break. Most checks link an exit call to its backend through the
 * "{[UNRESOLVED][id]}" form of ToComponentId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Ralbevel.Ee.Dto.Pb;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Asynchronous ADO.NET, HTTP and Redis exits, directory services, SOAP, BizTalk, WCF Data Services and
    /// gRPC calls played by the profiler host example inside entries: their backends, BTs and snapshot exit
    /// calls reach the controller stand-in.
    /// </summary>
    public class DataAndRpcExitTests : IClassFixture<DataAndRpcExitTests.Run>
    {
        public sealed class Run : IDisposable
        {
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(12, null, controller => controller.NodeProperties.Add("enable-startup-snapshot-policy", "true"), "AdoNetAsyncExits", "HttpMoreExits", "RedisAsyncGet", "SoapExit", "BizTalkSends", "WcfDataServiceExit", "WcfDataServiceEntry", "GrpcExits", "MongoCommands");

            /// <summary>
            /// This property is computed on every read, so each ExitCall lookup decodes all
            /// snapshot posts again.
            /// </summary>
            internal List<SnapshotExitCall> SnapshotExitCalls => Host.Controller.Received.Where(r => r.Path.EndsWith("/snapshotdata_PB_"))
                .SelectMany(r => PayloadEntries.Read(r.RawBody).Where(e => e.Key == "request-segment-data"))
                .SelectMany(e => RequestSegmentDataList.Parser.ParseFrom(e.Value).RequestsegmentdataList)
                .SelectMany(s => s.SnapshotExitCalls).ToList();

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private readonly Run _run;

        public DataAndRpcExitTests(Run run)
        {
            _run = run;
        }

        [Fact]
        public void AdoNetAsyncExitsAreReportedAgainstTheDatabaseAndTheIAsyncResultOneIsTimedAtItsEnd()
        {
            Assert.Equal("inserted 1, count 12", Received("AdoNetAsyncExits"));
            StubBackend database = _run.Host.Controller.Applications.Single().Backends.Single(b => b.ExitPointType == "ADODOTNET");
            Assert.EndsWith("stock.db", database.Name);
            SnapshotExitCall insert = ExitCall("INSERT INTO STOCK VALUES (?, ?)");
            Assert.Equal("{[UNRESOLVED][" + database.Id + "]}", insert.ToComponentId);
            // Requires at least 100 for the insert's recorded time, which checks that the
            // IAsyncResult call is timed when it ends.
            Assert.True(insert.TimeTakenInMillis >= 100);
            Assert.Equal(insert.ToComponentId, ExitCall("SELECT COUNT FROM STOCK WHERE ITEM = ?").ToComponentId);
        }

        [Fact]
        public void HttpClientSendAndGetResponseAsyncCarryTheCorrelationAndTheRequestStreamCallbackIsAContinuation()
        {
            string received = Received("HttpMoreExits");
            string address = received.Substring(0, received.IndexOf(": "));
            Assert.Contains("/send ralbevelheader=appId=", received);
            Assert.Contains("/getresponseasync ralbevelheader=appId=", received);
            StubBackend listener = Backend("HTTP", address);
            Assert.Equal("{[UNRESOLVED][" + listener.Id + "]}", ExitCall("http://" + address + "/send").ToComponentId);
            Assert.Equal("{[UNRESOLVED][" + listener.Id + "]}", ExitCall("http://" + address + "/getresponseasync").ToComponentId);
            Assert.Equal("Callback@HostTier", ExitCall(address + "/requeststream").ExitPointName);
        }

        [Fact]
        public void RedisAsyncExitsFromRedisBaseAreReportedAgainstTheMultiplexersEndpoint()
        {
            Assert.Equal("7 in stock", Received("RedisAsyncGet"));
            StubBackend redis = Backend("CACHE", "127.0.0.1:6380");
            Assert.Equal("{[UNRESOLVED][" + redis.Id + "]}", ExitCall("127.0.0.1:6380").ToComponentId);
        }

        [Fact]
        public void SoapExitsAreReportedAgainstTheServiceUrlWithTheirOperation()
        {
            string received = Received("SoapExit");
            string url = "http://" + received.Substring(0, received.IndexOf(": ")) + "/orderservice.asmx";
            StubBackend service = Backend("WEB_SERVICE", url);
            Assert.Equal("{[UNRESOLVED][" + service.Id + "]}", ExitCall(url + ":HostSoapOrderService.GetOrder").ToComponentId);
        }

        [Fact]
        public void ABizTalkSendOfAMessageCarryingTheCorrelationHeaderContinuesTheUpstreamRequest()
        {
            string received = Received("BizTalkSends");
            // The upstream header is the first space-separated token. Its guid is the
            // '*'-separated part starting "guid=", and the correlated send must repeat it with
            // exitguid=1|1.
            string upstream = received.Substring(0, received.IndexOf(' '));
            string guid = upstream.Split('*').Single(p => p.StartsWith("guid="));
            Assert.Matches("/biztalk/correlated ralbevelheader=\\S*\\*" + guid + "\\*exitguid=1\\|1\\*", received);
            // The plain send carries an empty header, which is why a space follows the '='.
            Assert.Contains("/biztalk/plain ralbevelheader= ", received);
        }

        [Fact]
        public void WcfDataServiceRequestsAreABusinessTransactionNamedAfterTheServiceAndItsAddress()
        {
            Assert.Equal("Orders: 2 rows, Customers: 2 rows", Received("WcfDataServiceEntry"));
            Assert.Contains("HostDataService./shop.svc", string.Join("\n", _run.Host.Controller.Received.Where(r => r.Path.EndsWith("/btregistration_PB_")).Select(r => r.Body)));
        }

        [Fact]
        public void WcfDataServiceExitsAreReportedAgainstTheServicesBaseUri()
        {
            string received = Received("WcfDataServiceExit");
            // Each service is a WCF backend named by its base URI with a trailing slash, and its
            // exit call detail is that same URI.
            foreach (string service in new[] { "/shop.svc/", "/billing.svc/" })
            {
                string baseUri = "http://" + received.Substring(0, received.IndexOf(": ")) + service;
                Assert.Equal("{[UNRESOLVED][" + Backend("WCF", baseUri).Id + "]}", ExitCall(baseUri).ToComponentId);
            }
        }

        [Fact]
        public void GrpcClientCallsCarryTheCorrelationInTheirHeadersAndAreReportedPerService()
        {
            string received = Received("GrpcExits");
            Assert.Contains("/shop.Orders/Place ralbevelheader=appId=", received);
            Assert.Contains("/shop.Orders/Track ralbevelheader=appId=", received);
            Assert.Contains("/shop.Stock/Reserve ralbevelheader=appId=", received);
            Assert.Contains("/shop.Billing/Charge ralbevelheader=appId=", received);
            // gRPC backends are named after the service with a "-gRPC" suffix; Place and Track
            // both resolve to the Orders backend.
            StubBackend orders = Backend("WEB_SERVICE", "shop.Orders-gRPC");
            Assert.Equal("{[UNRESOLVED][" + orders.Id + "]}", ExitCall("shop.Orders/Place").ToComponentId);
            Assert.Equal("{[UNRESOLVED][" + orders.Id + "]}", ExitCall("shop.Orders/Track").ToComponentId);
            Assert.Equal("{[UNRESOLVED][" + Backend("WEB_SERVICE", "shop.Stock-gRPC").Id + "]}", ExitCall("shop.Stock/Reserve").ToComponentId);
            Assert.Contains(_run.SnapshotExitCalls, c => c.DetailString == "shop.Billing/Charge");
        }

        [Fact]
        public void MongoDbCommandsAreReportedAgainstTheServersDatabaseWithTheirCommandAndCollection()
        {
            Assert.Equal("1 found, 1 removed", Received("MongoCommands"));
            // The backend names join host, port and database with dots, so the same host on ports
            // 27017 and 27018 gives separate backends.
            Assert.Equal("{[UNRESOLVED][" + Backend("CUSTOM", "127.0.0.1.27017.legacy").Id + "]}", ExitCall("RemoveAll : carts").ToComponentId);
            Assert.Equal("{[UNRESOLVED][" + Backend("CUSTOM", "127.0.0.1.27018.wishes").Id + "]}", ExitCall("RemoveAll : lists").ToComponentId);
            StubBackend mongo = Backend("CUSTOM", "127.0.0.1.27017.shop");
            // Find and insert details begin with "command : collection" followed by an expression,
            // so they are matched by prefix.
            Assert.Equal("{[UNRESOLVED][" + mongo.Id + "]}", _run.SnapshotExitCalls.First(c => c.DetailString.StartsWith("find : orders Expression:")).ToComponentId);
            Assert.Contains(_run.SnapshotExitCalls, c => c.DetailString.StartsWith("insert : orders Expression:"));
        }

        private StubBackend Backend(string type, string name)
        {
            return _run.Host.Controller.Applications.Single().Backends.Single(b => b.ExitPointType == type && b.Name == name);
        }

        private SnapshotExitCall ExitCall(string detail)
        {
            // First tolerates repeated calls with the same detail but throws if there is none.
            return _run.SnapshotExitCalls.First(c => c.DetailString == detail);
        }

        private string Received(string call)
        {
            // TrimEnd removes the '\r' left when output lines end in CRLF, so exact comparisons
            // work.
            return _run.Host.Output.Split('\n').Single(l => l.StartsWith(call + ": ")).Substring(call.Length + 2).TrimEnd('\r');
        }
    }
}
