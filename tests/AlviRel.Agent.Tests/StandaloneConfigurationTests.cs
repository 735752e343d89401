/*
 * Writes a standalone JSON file to a temporary path and builds a Configuration from it. It checks
 * the application, tier and node names and the controller XML derived from that file. It then
 * replaces DotNetAgent's static configuration, communicator and kernel, and builds an AgentKernel.
 * It checks that each of the seven enabled services names a class in the Service assembly that
 * derives from Service. Finally it asks the configuration channel for configuration from a stub
 * controller that expects a different key. The statics are restored in finally because other tests
 * read them.
 */
using System.IO;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.util.xml;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// In standalone mode the agent's configuration comes from the JSON file, and the kernel built
    /// from it knows an implementation class for every service it starts; a controller that refuses
    /// the file's account key does not register its node.
    /// </summary>
    public class StandaloneConfigurationTests
    {
        [Fact]
        public void StandaloneFileNamesTheNodeAndControllerAndEveryServiceHasAClassAndAWrongKeyDoesNotRegister()
        {
            int port = AnalyticsWriterTests.FreePort();
            // The stub accepts account acc1 only with key "other-key", while the file gives
            // password "pw", so the controller must refuse this agent.
            using var controller = new ControllerServer(port, "acc1", "other-key");
            string path = Path.GetTempFileName();
            System.IO.File.WriteAllText(path, "{ \"controller\": { \"host\": \"127.0.0.1\", \"port\": " + port + ", \"account\": \"acc1\", \"password\": \"pw\", \"ssl\": false },"
                + " \"application\": { \"name\": \"App1\", \"tier\": \"Tier1\", \"node\": \"Node1\" } }");
            var scrubber = new SensitiveDataScrubber();
            var configuration = new Configuration(new StandaloneAgentConfiguration { IsStandalone = true, ConfigPath = path, AppName = "App1" }, scrubber);
            // The file is deleted as soon as the Configuration exists, so the constructor has to
            // read everything it needs from it at once.
            System.IO.File.Delete(path);

            Assert.Equal(new[] { "App1", "Tier1", "Node1" }, new[] { configuration.ApplicationName, configuration.TierName, configuration.NodeName });
            // ControllerXml is parsed as an XML document, and its host, port and node-name
            // elements must match the JSON values.
            var controllerInfo = XMLParseUtility.getXmlDocumentFromString(configuration.ControllerXml).getDocumentElement();
            Assert.Equal("127.0.0.1", XMLParseUtility.getTextForTagForElement(controllerInfo, "controller-host"));
            Assert.Equal(port.ToString(), XMLParseUtility.getTextForTagForElement(controllerInfo, "controller-port"));
            Assert.Equal("Node1", XMLParseUtility.getTextForTagForElement(controllerInfo, "node-name"));

            // Keeps the current static values so that finally can put them back whatever the
            // asserts do.
            var previous = DotNetAgent.Configuration;
            var previousCommunicator = DotNetAgent.ControllerCommunicator;
            var previousKernel = DotNetAgent.Kernel;
            DotNetAgent.Configuration = configuration;
            DotNetAgent.ControllerCommunicator = configuration.Controller.CreateHttpCommunicator();
            try
            {
                string dir = System.AppDomain.CurrentDomain.BaseDirectory;
                var installManager = new AgentInstallManager("1.0", dir, AgentInstallManagerHelper.getAppAgentType(), null, new AgentDirectoryResolver(), dir);
                var kernel = new AgentKernel(installManager, scrubber, AgentProperties.getInstance(), "1.0", null, Path.Combine(dir, "logs"), new Instrumentation());
                IServiceBootStrapRepository services = kernel.getConfigManager().getServiceBootstapInfo();
                Assert.Equal(7, services.getEnabledServices().Count);
                foreach (string name in services.getEnabledServices())
                {
                    // The ?? "-" keeps GetType from receiving null. A service with no
                    // implementation class then fails the next assert, which uses the service name
                    // as its message.
                    System.Type type = typeof(Service).Assembly.GetType(services.getInfoForService(name).getConfiguration().getServiceImplementationClassName() ?? "-");
                    Assert.True(type != null && typeof(Service).IsAssignableFrom(type), name);
                }

                // The configuration request runs with this kernel installed as DotNetAgent.Kernel.
                DotNetAgent.Kernel = kernel;
                // The request fails because the keys do not match. An empty Applications list on
                // the stub shows that no node was registered.
                Assert.Equal(ConfigurationChannel.ConfigRequestOutcome.FAILED, ((ConfigurationChannel)kernel.getConfigManager().getIConfigChannel()).requestConfiguration());
                Assert.Empty(controller.Applications);
            }
            finally
            {
                DotNetAgent.Configuration = previous;
                DotNetAgent.ControllerCommunicator = previousCommunicator;
                DotNetAgent.Kernel = previousKernel;
            }
        }
    }
}
