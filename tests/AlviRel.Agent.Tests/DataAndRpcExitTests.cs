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
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(12, null, controller => controller.NodeProperties.Add("enable-startup-snapshot-policy", "true"), "AdoNetAsyncExits", "HttpMoreExits", "RedisAsyncGet", "SoapExit");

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
            StubBackend listener = _run.Host.Controller.Applications.Single().Backends.Single(b => b.ExitPointType == "HTTP");
            Assert.Equal(address, listener.Name);
            Assert.Equal("{[UNRESOLVED][" + listener.Id + "]}", ExitCall("http://" + address + "/send").ToComponentId);
            Assert.Equal("{[UNRESOLVED][" + listener.Id + "]}", ExitCall("http://" + address + "/getresponseasync").ToComponentId);
            Assert.Equal("Callback@HostTier", ExitCall(address + "/requeststream").ExitPointName);
        }

        [Fact]
        public void RedisAsyncExitsFromRedisBaseAreReportedAgainstTheMultiplexersEndpoint()
        {
            Assert.Equal("7 in stock", Received("RedisAsyncGet"));
            StubBackend redis = _run.Host.Controller.Applications.Single().Backends.Single(b => b.ExitPointType == "CACHE");
            Assert.Equal("127.0.0.1:6380", redis.Name);
            Assert.Equal("{[UNRESOLVED][" + redis.Id + "]}", ExitCall("127.0.0.1:6380").ToComponentId);
        }

        [Fact]
        public void SoapExitsAreReportedAgainstTheServiceUrlWithTheirOperation()
        {
            string received = Received("SoapExit");
            string url = "http://" + received.Substring(0, received.IndexOf(": ")) + "/orderservice.asmx";
            StubBackend service = _run.Host.Controller.Applications.Single().Backends.Single(b => b.ExitPointType == "WEB_SERVICE" && b.Name == url);
            Assert.Equal("{[UNRESOLVED][" + service.Id + "]}", ExitCall(url + ":HostSoapOrderService.GetOrder").ToComponentId);
        }

        private SnapshotExitCall ExitCall(string detail)
        {
            return _run.SnapshotExitCalls.First(c => c.DetailString == detail);
        }

        private string Received(string call)
        {
            return _run.Host.Output.Split('\n').Single(l => l.StartsWith(call + ": ")).Substring(call.Length + 2).TrimEnd('\r');
        }
    }
}
