using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AlviRel.Agent.Conf;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The app agent's node and business transaction registration, with the agent's own request
    /// classes against the controller stand-in.
    /// </summary>
    public class ControllerRegistrationTests : IDisposable
    {
        private static readonly ILogger Log = new LazyLogger("ControllerRegistrationTests");
        private readonly ControllerServer _controller;
        private readonly HttpCommunicator _communicator;

        public ControllerRegistrationTests()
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
        public void RegistrationGetsTheNodeIdOfItsApplicationTierAndNode()
        {
            AppAgentConfigurationRequest first = Register("Shop", "Web", "web-1");
            AppAgentConfigurationRequest again = Register("Shop", "Web", "web-1");
            AppAgentConfigurationRequest other = Register("Shop", "Web", "web-2");

            StubApplication shop = _controller.Applications.Single();
            Assert.Equal(shop.Nodes.Single(n => n.Name == "web-1").Id, first.getComponentNodeId());
            Assert.Equal(first.getComponentNodeId(), again.getComponentNodeId());
            Assert.Equal(shop.Nodes.Single(n => n.Name == "web-2").Id, other.getComponentNodeId());
            Assert.Equal(shop.Tiers.Single().Id.ToString(), other.getComponentID());
        }

        [Fact]
        public void BusinessTransactionRegistrationGetsAnIdPerName()
        {
            AppAgentConfigurationRequest node = Register("Shop", "Web", "web-1");

            long checkout = RegisterTransaction(node, "Checkout");

            Assert.NotEqual(0, checkout);
            Assert.Equal(checkout, RegisterTransaction(node, "Checkout"));
            Assert.NotEqual(checkout, RegisterTransaction(node, "Cart"));
        }

        [Fact]
        public void BackendsAndErrorTypesGetIdsAndBackendsAreHeld()
        {
            AppAgentConfigurationRequest node = Register("Shop", "Web", "web-1");
            var request = new BTRegistrationRequest(Log, _communicator, node.getMachineID(), "key-1", node.getComponentNodeId().ToString(), node.getApplicationID());
            var backend = new UnresolvedBackendCallInfo(new NodeResolutionInfo(TransactionExitPointType.HTTP, new NameValuePair("HOST", "payments")), 0);
            backend.setDisplayName("payments");
            request.setUnresolvedBackendCallInfos(new List<UnresolvedBackendCallInfo> { backend });
            var error = new ApplicationDiagnosticData();
            error.setKey("System.TimeoutException");
            error.setDiagnosticType(ApplicationDiagnosticDataType.ERROR);
            request.registerApplicationDiagnosticData(new List<ApplicationDiagnosticData> { error });

            var response = new BTRegistrationRequest(request.sendRequest(), Log);

            StubBackend held = _controller.Applications.Single().Backends.Single();
            Assert.Equal(new[] { "payments", "HTTP" }, new[] { held.Name, held.ExitPointType });
            Assert.Equal(held.Id, response.getRegisteredBackends().Single().getId());
            Assert.True(response.getRegisteredApplicationDiagnosticDataMap().get(ApplicationDiagnosticDataType.ERROR).get("System.TimeoutException") > 0);
        }

        private AppAgentConfigurationRequest Register(string application, string tier, string node)
        {
            var request = new AppAgentConfigurationRequest(Log, _communicator, "0", "key-1", null, null);
            request.setApplicationName(application);
            request.setApplicationComponentName(tier);
            request.setApplicationComponentNodeName(node);
            return new AppAgentConfigurationRequest(request.sendRequest(), Log);
        }

        private long RegisterTransaction(AppAgentConfigurationRequest node, string name)
        {
            var request = new BTRegistrationRequest(Log, _communicator, node.getMachineID(), "key-1", node.getComponentNodeId().ToString(), node.getApplicationID());
            var transaction = new BusinessTransaction();
            transaction.setName(name);
            transaction.setEntryPointTypeString("POJO");
            request.setTransactions(new List<BusinessTransaction> { transaction });
            return new BTRegistrationRequest(request.sendRequest(), Log).getTransactions().Single().getId();
        }
    }
}
