/*
 * Sends two machine-agent requests to the controller stub over an HTTP communicator built from a
 * ControllerConfiguration: the multi-app app-wide configuration request and a controller time-skew
 * request. Each test first registers a system agent to get the machine id that its request is sent
 * under. The skew test uses a handler subclass that supplies its own communicator, machine id and
 * account key and records the controller timestamp it receives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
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
    /// The machine agent's app-wide configuration request, as the coordinator's request factory
    /// builds it on the communicator made from the controller configuration, against the controller
    /// stand-in.
    /// </summary>
    public class ControllerRequestsTests : IDisposable
    {
        /// <summary>
        /// Static so the nested handler can pass it to its base constructor.
        /// </summary>
        private static readonly ILogger Log = LogManager.GetLogger("ControllerRequestsTests");
        private readonly ControllerServer _controller;
        private readonly HttpCommunicator _communicator;

        public ControllerRequestsTests()
        {
            int port = InstanceCounterTests.FreePort();
            _controller = new ControllerServer(port, "customer1", "key-1");
            // The stub and the communicator share the password key-1; the communicator's
            // configuration names no account.
            _communicator = new ControllerConfiguration { Host = "127.0.0.1", Port = port, Password = "key-1" }.CreateHttpCommunicator();
        }

        public void Dispose()
        {
            _controller.Dispose();
        }

        [Fact]
        public void AppWideConfigurationAnswersTheApplicationsAskedForAndStopReporting()
        {
            string machineId = Register("host-a");
            // Set after registration so the configuration answer tells the agent to stop
            // reporting.
            _controller.StopAgentFromReporting = true;
            // Fully qualified to pick the shared custom implementation; it is sent with the
            // registered machine id and AgentContext.AccountKey.
            var request = new AlviRel.Shared.customimpls.com.alvirel.ee.rest.controller.request.MultiAppWideConfigurationRequest(Log, _communicator, machineId, AgentContext.AccountKey);
            var timestamps = new ADHashMap<string, AgentAppWideConfigurationRequestTimestamps>();
            var shop = new AgentAppWideConfigurationRequestTimestamps();
            // Every per-tier timestamp map is empty, so the request lists no known tiers for Shop.
            shop.setTierVsTransactionConfigTimestamp(new ADHashMap<string, long?>());
            shop.setTierVsCustomExitPointDefinitionTimestamp(new ADHashMap<string, long?>());
            shop.setTierVsServiceEndpointTimestamp(new ADHashMap<string, long?>());
            timestamps.put("Shop", shop);
            request.setAppNameVsTimestamps(timestamps);

            // The second constructor parses the raw response sendRequest returned.
            var response = new AlviRel.Shared.customimpls.com.alvirel.ee.rest.controller.request.MultiAppWideConfigurationRequest(request.sendRequest(), Log);

            Assert.True(response.isStopAgentFromReporting());
            // The answer is keyed by the lowercase application name, so asking for Shop yields
            // shop.
            Assert.Equal(new[] { "shop" }, ((IDictionary<string, AppWideConfiguration>)response.getAppNameVsAppWideConfig()).Keys);
        }

        [Fact]
        public void SkewRequestGoesOutWithTheHandlersOwnRegistrationAndCommunicator()
        {
            // Its machine id comes from a fresh registration of host-b.
            var handler = new OwnRegistrationSkewHandler(_communicator, Register("host-b"), "key-1");
            long before = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();

            handler.run();

            Assert.NotNull(handler.ControllerTimestamp);
            // The controller timestamp must fall within one second of the local clock read before
            // and after the run.
            Assert.InRange(handler.ControllerTimestamp.Value, before - 1000, com.alvirel.ee.util.clock.ClockUtils.getCurrentTime() + 1000);
        }

        /// <summary>
        /// A skew handler that, like the app agent's, sends with its own machine id, account key
        /// and communicator rather than the coordinator's.
        /// </summary>
        private class OwnRegistrationSkewHandler : com.alvirel.ee.agent.commonservices.timeskewhandling.AControllerTimeSkewHandler
        {
            /// <summary>
            /// Returned by the overrides below in place of the coordinator's own values.
            /// </summary>
            private readonly HttpCommunicator communicator;
            private readonly string machineId;
            private readonly string accountKey;

            public OwnRegistrationSkewHandler(HttpCommunicator communicator, string machineId, string accountKey) : base(Log)
            {
                this.communicator = communicator;
                this.machineId = machineId;
                this.accountKey = accountKey;
            }

            public long? ControllerTimestamp { get; private set; }

            protected internal override string getControllerHost() => "127.0.0.1";

            protected internal override int getControllerPort() => 0;

            protected internal override string getMachineID() => machineId;

            /// <summary>
            /// Returning false keeps the skew check enabled for run.
            /// </summary>
            protected internal override bool isSkewCheckDisabled() => false;

            protected internal override string getSkewRequestMachineID() => machineId;

            protected internal override string getAccountKey() => accountKey;

            protected internal override HttpCommunicator getControllerCommunicator() => communicator;

            /// <summary>
            /// Records the timestamp before the base class computes the skew, so the test can read
            /// what the controller sent.
            /// </summary>
            public override void calculateSkew(long controllerTimestamp)
            {
                ControllerTimestamp = controllerTimestamp;
                base.calculateSkew(controllerTimestamp);
            }
        }

        private string Register(string host)
        {
            // Registers a system agent for Shop under the given host identifier and returns the
            // machine id parsed from the response.
            var request = new SystemAgentRegistrationRequest(Log, _communicator, null);
            request.setHostIdentifyingInfo(host);
            request.setAgentVersion("1.0");
            request.setApplicationName("Shop");
            return new SystemAgentRegistrationRequest(request.sendRequest(), Log).getMachineID();
        }
    }
}
