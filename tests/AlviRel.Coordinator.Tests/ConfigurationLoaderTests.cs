/*
 * Gives each test a fresh temporary root with a Config folder and points DotNetAgentFolder at it,
 * then restores the previous value and deletes the root in Dispose. The tests load config.xml from
 * that root, reject elements the schema does not know, serve a secured password from the
 * credential store, and follow the file's checksum.
 */
using System;
using System.Diagnostics;
using System.IO;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.Conf;
using Xunit;

namespace AlviRel.Coordinator.Tests
{
    /// <summary>
    /// J1: config.xml under the DotNetAgentFolder root, checked against the embedded schema.
    /// </summary>
    public class ConfigurationLoaderTests : IDisposable
    {
        /// <summary>
        /// A minimal document the schema accepts: a controller with application and account, perf
        /// counters off, and one standalone executable with its tier.
        /// </summary>
        internal const string SampleConfig =
            "<alvirel-agent>" +
            "<controller host='127.0.0.1' port='8090'><application name='SampleApp' /><account name='customer1' password='secret-key' /></controller>" +
            "<machine-agent><perf-counters enabled='false' /></machine-agent>" +
            "<app-agents><standalone-applications><standalone-application executable='SampleService.exe'><tier name='SampleTier' /></standalone-application></standalone-applications></app-agents>" +
            "</alvirel-agent>";

        /// <summary>
        /// The GUID suffix keeps roots from different runs or test instances apart.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "AlviRelLoaderTest" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overwrites it, since the variable belongs to the whole
        /// process.
        /// </summary>
        private readonly string _previousFolder = Environment.GetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder);

        public ConfigurationLoaderTests()
        {
            Directory.CreateDirectory(Path.Combine(_root, "Config"));
            Environment.SetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder, _root);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(ConfigurationLoader.DotNetAgentFolder, _previousFolder);
            Directory.Delete(_root, true);
        }

        private void WriteConfig(string xml)
        {
            File.WriteAllText(Path.Combine(_root, "Config", "config.xml"), xml);
        }

        [Fact]
        public void LoadsConfigFromDotNetAgentFolder()
        {
            WriteConfig(SampleConfig);
            var loader = new ConfigurationLoader();

            var config = loader.LoadAgentConfiguration();

            // RootStoragePath comes from the variable, not from the current directory.
            Assert.Equal(_root, loader.RootStoragePath);
            Assert.Equal("127.0.0.1", config.Controller.Host);
            Assert.Equal("SampleTier", config.App_Agents.Standalone_Applications.Standalone_Application[0].Tier.Name);
        }

        [Fact]
        public void RejectsElementsTheSchemaDoesNotKnow()
        {
            WriteConfig(SampleConfig.Replace("<machine-agent>", "<machine-agent><bogus />"));

            // A schema failure surfaces as an InvalidOperationException whose inner message names
            // the unknown element.
            var e = Assert.Throws<InvalidOperationException>(() => new ConfigurationLoader().LoadAgentConfiguration());

            Assert.Contains("bogus", e.InnerException.Message);
        }

        [Fact]
        public void SecuredCredentialsAreServedFromTheCredentialStore()
        {
            // The store lives under the root, so Dispose removes it along with the rest.
            Environment.SetEnvironmentVariable("CREDENTIAL_STORE_DIR", Path.Combine(_root, "credentials"));
            ManagedCredentialsCrypto.SaveCredentials(null, "stored-key", null, null, null);
            // config.xml as -SecuredCredentials leaves it: secure, without the account.
            WriteConfig(SampleConfig.Replace("<controller ", "<controller secure='true' ").Replace("<account name='customer1' password='secret-key' />", ""));

            // The command line SampleService.exe matches the standalone-application entry, and
            // with secure='true' the password comes from the store rather than from config.xml.
            var manager = new ConfigurationManager(false, false, _root, null, null, null, null);
            var served = manager.GetAppAgentConfiguration(new AppAgentConfigurationArgs { ProcessId = Process.GetCurrentProcess().Id, CommandLine = "SampleService.exe" });

            Assert.Equal("stored-key", served.ControllerConfiguration.Password);
            // The account name was never written to the store.
            Assert.Null(manager.ConfigurationLoader.LoadAgentConfiguration().Controller.Account.Name);
        }

        [Fact]
        public void ChecksumFollowsTheFileContent()
        {
            var loader = new ConfigurationLoader();
            // With no config.xml yet, the checksum is null.
            Assert.Null(loader.GetAgentConfigurationChecksum());

            WriteConfig(SampleConfig);
            string first = loader.GetAgentConfigurationChecksum();
            WriteConfig(SampleConfig.Replace("8090", "8091"));

            // The checksum is 40 characters long. It is recomputed from the file on each call, so
            // changing the port changes it on the same loader.
            Assert.Equal(40, first.Length);
            Assert.NotEqual(first, loader.GetAgentConfigurationChecksum());
        }
    }
}
