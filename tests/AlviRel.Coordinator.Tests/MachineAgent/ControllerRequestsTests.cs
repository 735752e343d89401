using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AlviRel.Agent.Communication;
using AlviRel.Agent.Conf;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using AlviRel.Utils.Communication;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using ControllerStub;
using Xunit;

namespace AlviRel.Coordinator.Tests.MachineAgent
{
    /// <summary>
    /// The machine agent's controller requests, as the coordinator's request factory builds them on
    /// the communicator made from the controller configuration, against the controller stand-in.
    /// </summary>
    public class ControllerRequestsTests : IDisposable
    {
        private static readonly ILogger Log = LogManager.GetLogger("ControllerRequestsTests");
        private readonly ControllerServer _controller;
        private readonly HttpCommunicator _communicator;

        public ControllerRequestsTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _controller = new ControllerServer(port, "customer1", "key-1");
            _communicator = new ControllerConfiguration { Host = "127.0.0.1", Port = port }.CreateHttpCommunicator();
        }

        public void Dispose()
        {
            _controller.Dispose();
        }

        [Fact]
        public void RegistrationSetsMachineIdAndAccountKey()
        {
            var request = new SystemAgentRegistrationRequest(Log, _communicator, null);
            request.setHostIdentifyingInfo("host-a");
            ISystemAgentRegistrationRequest response = new SystemAgentRegistrationRequest(request.sendRequest(), Log);
            string machineId = response.getMachineID();

            Assert.Equal(machineId, AgentContext.MachineID);
            Assert.Equal("key-1", AgentContext.AccountKey);
            Assert.Equal("key-1", response.getAccountKey());
            Assert.Equal(machineId, Register("host-a"));
            Assert.NotEqual(machineId, Register("host-b"));
        }

        [Fact]
        public void ReregistrationIsAskedOnlyOfMachinesTheControllerDoesNotKnow()
        {
            string machineId = Register("host-a");

            Assert.False(Reregistration(machineId).isSystemAgentReregistrationRequested());
            Assert.True(Reregistration("999").isSystemAgentReregistrationRequested());
        }

        [Fact]
        public void MachineAgentStartedEventArrives()
        {
            string machineId = Register("host-a");
            var request = new EventDataRequest(Log, _communicator, machineId, AgentContext.AccountKey);
            request.addEvents(new List<AgentEventData>
            {
                new AgentEventData(1000L, NotificationSeverity.INFO, EventType.AGENT_STATUS, new ADHashMap<string, string>(), "Machine Agent Started")
            });

            var response = new EventDataRequest(request.sendRequest(), Log);

            Assert.True(response.isStatusSuccess());
            var events = Com.Ralbevel.Ee.Dto.Pb.ProtocolBufferAgentEventData.Parser.ParseFrom(Posted("events_PB_", "agent-events"));
            Assert.Equal("Machine Agent Started", events.AgentedList.Single().Summary);
        }

        [Fact]
        public void MetricsAreRegisteredThenSentWithTheirIds()
        {
            string machineId = Register("host-a");
            var names = new[] { "Hardware Resources|CPU|%Busy", "Hardware Resources|Memory|Used %" };
            Dictionary<string, string> ids = RegisterMetrics(machineId, names);
            Assert.Equal(names, ids.Keys.OrderBy(n => n));
            Assert.Equal(ids, RegisterMetrics(machineId, names));

            var data = new com.alvirel.ee.rest.controller.request.MetricDataRequest(Log, _communicator, machineId, AgentContext.AccountKey, null, "0");
            data.setTimestamp(DateTime.UtcNow);
            var identifier = new RawMetricIdentifier(names[0], MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER, AgentType.MACHINE_AGENT);
            identifier.setId(Convert.ToInt64(ids[names[0]]));
            data.addMetric(new RawMetricData(identifier, new RawMetricValue(42, 1, 42, 42, 42)));

            Assert.False(data.sendRequest().isExceptionHappened());
            var sent = Com.Ralbevel.Ee.Dto.Pb.RawMetricDataList.Parser.ParseFrom(Posted("metrics_PB_", "metric"));
            Assert.Equal(Convert.ToInt64(ids[names[0]]), sent.RawmetricdataList.Single().MetricIdentifier.Id);
        }

        [Fact]
        public void MachineSnapshotsArrive()
        {
            string machineId = Register("host-a");
            var snapshots = new MachineSnapshotDataList();
            snapshots.MachineSnapshotDataList_.Add(new MachineSnapshotData());
            var request = new SnapshotDataRequest(Log, _communicator, machineId, AgentContext.AccountKey, null, null, 0);
            request.setMachineSnapshotData(ProtobufPayload.Convert(snapshots));

            Assert.True(new SnapshotDataRequest(request.sendRequest(), Log).isStatusSuccess());
            Assert.Single(MachineSnapshotDataList.Parser.ParseFrom(Posted("snapshotdata_PB_", "machine-snapshot-data")).MachineSnapshotDataList_);
        }

        [Fact]
        public void AppWideConfigurationAnswersTheApplicationsAskedForAndStopReporting()
        {
            string machineId = Register("host-a");
            _controller.StopAgentFromReporting = true;
            var request = new AlviRel.Shared.customimpls.com.alvirel.ee.rest.controller.request.MultiAppWideConfigurationRequest(Log, _communicator, machineId, AgentContext.AccountKey);
            var timestamps = new ADHashMap<string, AgentAppWideConfigurationRequestTimestamps>();
            var shop = new AgentAppWideConfigurationRequestTimestamps();
            shop.setTierVsTransactionConfigTimestamp(new ADHashMap<string, long?>());
            shop.setTierVsCustomExitPointDefinitionTimestamp(new ADHashMap<string, long?>());
            shop.setTierVsServiceEndpointTimestamp(new ADHashMap<string, long?>());
            timestamps.put("Shop", shop);
            request.setAppNameVsTimestamps(timestamps);

            var response = new AlviRel.Shared.customimpls.com.alvirel.ee.rest.controller.request.MultiAppWideConfigurationRequest(request.sendRequest(), Log);

            Assert.True(response.isStopAgentFromReporting());
            Assert.Equal(new[] { "shop" }, ((IDictionary<string, AppWideConfiguration>)response.getAppNameVsAppWideConfig()).Keys);
        }

        [Fact]
        public void DeadNodesAreMarkedHistorical()
        {
            var request = new MarkNodeHistoricalRequest(Log, _communicator, Register("host-a"), "17");

            Assert.False(request.sendRequest().isExceptionHappened());
            Assert.Equal(new[] { 17L }, _controller.HistoricalNodes);
        }

        private string Register(string host)
        {
            var request = new SystemAgentRegistrationRequest(Log, _communicator, null);
            request.setHostIdentifyingInfo(host);
            request.setAgentVersion("1.0");
            request.setApplicationName("Shop");
            return new SystemAgentRegistrationRequest(request.sendRequest(), Log).getMachineID();
        }

        private SystemAgentReregistrationRequest Reregistration(string machineId)
        {
            var request = new SystemAgentReregistrationRequest(Log, _communicator, machineId, AgentContext.AccountKey);
            return new SystemAgentReregistrationRequest(request.sendRequest(), Log);
        }

        private Dictionary<string, string> RegisterMetrics(string machineId, string[] names)
        {
            var request = new com.ralbevel.ee.rest.controller.request.MetricRegistrationRequest(Log, _communicator, machineId, AgentContext.AccountKey, "0", "0");
            request.setUnregisteredMetrics(names.Select(n => new RawMetricIdentifier(n, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER, AgentType.MACHINE_AGENT)).ToList(), AgentType.MACHINE_AGENT);
            var response = new com.ralbevel.ee.rest.controller.request.MetricRegistrationRequest(request.sendRequest().getResponseBody(), Log);
            return new Dictionary<string, string>((IDictionary<string, string>)response.getRegisteredMetrics());
        }

        /// <summary>
        /// The value under the key in the last protobuf payload posted to the endpoint.
        /// </summary>
        private byte[] Posted(string endpoint, string key)
        {
            var payload = new ProtobufPayload();
            payload.Deserialize(new MemoryStream(_controller.Received.Last(r => r.Path.EndsWith("/" + endpoint)).RawBody));
            return payload.GetFirstValueByKey(key);
        }
    }
}
