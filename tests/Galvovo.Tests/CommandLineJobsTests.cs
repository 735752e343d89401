/*
 * Runs the tool's command-line jobs and checks the files, settings and service status they leave
 * on the test's own machine. Setup files come in two layouts, built with LINQ to XML: an
 * attribute-based "alviRelAgent" one and a "galvovo" one wrapping an alvirel-agent element. Both
 * are passed with "-c". The other tests run "-CommandLine" with switches or with old AlviRelAgent_
 * environment variables. Results are read back from config.xml, the log config's single NLog
 * target, the machine's settings and the coordinator's status.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ControllerStub;
using Xunit;

namespace Galvovo.Tests
{
    /// <summary>
    /// The command-line jobs, each run as "mono Galvovo.exe ..." on a machine of its own. The
    /// coordinator service is installed only where a test installs it; elsewhere every coordinator
    /// stop or restart fails and ends the run with exit code 1, as where the service is missing.
    /// </summary>
    public class CommandLineJobsTests : System.IDisposable
    {
        /// <summary>
        /// The account listed in the log-folder permissions of both layouts, and read back from the
        /// export.
        /// </summary>
        private const string NetworkService = @"NT AUTHORITY\NETWORK SERVICE";
        private readonly Machine _machine = new Machine();

        private string LogFolder
        {
            get { return Path.Combine(_machine.Root, "logs"); }
        }

        public void Dispose()
        {
            _machine.Dispose();
        }

        [Fact]
        public void OldLayoutSetupFileCreatesTheLogFolderTestsTheControllerAndKeepsItsSettings()
        {
            string setup = Write("setup.xml", new XElement("alviRelAgent",
                new XElement("logFileDirectory", new XAttribute("directory", LogFolder)),
                Accounts(),
                new XElement("controller",
                    new XAttribute("controller-host", "127.0.0.1"), new XAttribute("controller-port", _machine.Port),
                    new XAttribute("controller-ssl-enabled", "false"), new XAttribute("account-name", "acme"), new XAttribute("account-access-key", "key-1"),
                    new XElement("proxy", new XAttribute("disable", "true"), new XElement("host"), new XElement("port"))),
                new XElement("controllerApplications", new XElement("controllerApplication", new XAttribute("name", "Shop"),
                    new XElement("tiers", new XElement("tier", new XAttribute("name", "Web"),
                        new XElement("applications", new XElement("application", new XAttribute("name", "Default Web Site"),
                            new XAttribute("iisApplication", "true"), new XAttribute("endUserMonitoring", "false")))))))));

            // Installed with the status value that the last assertion expects to find again after
            // the job has stopped and restarted the coordinator.
            _machine.InstallCoordinator(4);
            using (var controller = new ControllerServer(_machine.Port, "acme", "key-1"))
            {
                Assert.Equal(0, _machine.Run("-c", setup));

                var call = controller.Received.Single();
                Assert.Equal("/controller/rest/applications", call.Path);
                Assert.Equal("ralbevel-agent@acme", call.User);
                Assert.Equal("key-1", call.Password);
            }
            // The log folder from the setup gets a Profiler folder, and the log config's file
            // target moves to AgentLog.txt there.
            Assert.True(Directory.Exists(Path.Combine(LogFolder, "Profiler")));
            Assert.Equal(Path.Combine(LogFolder, "AgentLog.txt"), LogFileName());
            Assert.Equal("127.0.0.1", _machine.Setting("ControllerAddress"));
            Assert.Equal(_machine.Port.ToString(), _machine.Setting("ControllerPort"));
            Assert.Equal("acme", _machine.Setting("ControllerAccountName"));
            Assert.Equal("key-1", _machine.Setting("ControllerAccessKey"));
            // config.xml holds the same values under new names: host, port, application, and
            // account name and password.
            XElement written = _machine.ReadConfigXml().Element("controller");
            Assert.Equal("127.0.0.1", (string)written.Attribute("host"));
            Assert.Equal(_machine.Port, (int)written.Attribute("port"));
            Assert.Equal("Shop", (string)written.Element("application").Attribute("name"));
            Assert.Equal("acme", (string)written.Element("account").Attribute("name"));
            Assert.Equal("key-1", (string)written.Element("account").Attribute("password"));
            // The coordinator, stopped while config.xml was written, runs again.
            Assert.Equal("4", _machine.CoordinatorStatus());
        }

        [Fact]
        public void NewLayoutSetupFileWritesConfigXmlAndExportsTheSetup()
        {
            // The port goes in as an attribute so that the schema test below can give a
            // non-numeric one.
            string setup = Write("setup.xml", NewLayout(new XAttribute("port", _machine.Port)));
            string export = Path.Combine(_machine.Root, "export.xml");

            // config.xml, the export and the log config are written before the coordinator
            // restart, which fails here.
            Assert.Equal(1, _machine.Run("-c", setup, "-s", export));

            XElement controller = _machine.ReadConfigXml().Element("controller");
            Assert.Equal("127.0.0.1", (string)controller.Attribute("host"));
            Assert.Equal(_machine.Port, (int)controller.Attribute("port"));
            Assert.Equal("Shop", (string)controller.Element("application").Attribute("name"));
            Assert.Equal("key-1", (string)controller.Element("account").Attribute("password"));
            Assert.True(Directory.Exists(Path.Combine(LogFolder, "Profiler")));
            Assert.Equal(Path.Combine(LogFolder, "AgentLog.txt"), LogFileName());

            // The export has the new layout's root and carries the log folder, the permission
            // account and the agent's controller section.
            XElement exported = XElement.Load(export);
            Assert.Equal("galvovo", exported.Name);
            Assert.Equal(LogFolder, (string)exported.Element("logFileDirectory").Attribute("directory"));
            Assert.Equal(NetworkService, (string)exported.Element("logFileFolderAccessPermissions").Element("account").Attribute("name"));
            Assert.Equal("Shop", (string)exported.Element("alvirel-agent").Element("controller").Element("application").Attribute("name"));
        }

        [Fact]
        public void NewLayoutSetupFileFailingTheSchemaChangesNothing()
        {
            // A non-numeric port fails the schema check, so the job stops before writing anything.
            string setup = Write("setup.xml", NewLayout(new XAttribute("port", "eighty")));

            Assert.Equal(1, _machine.Run("-c", setup));

            Assert.False(File.Exists(_machine.ConfigXml));
            // The log target still points into the machine's old folder, so the log config was not
            // rewritten.
            Assert.Equal(Path.Combine(_machine.Root, "old", "AgentLog.txt"), LogFileName());
        }

        [Fact]
        public void CommandLineUpgradeMigratesTheOldEnvironmentSettingsUnlessNoMigration()
        {
            // Old settings passed as environment variables: a pipe-separated list of app pools and
            // a profiler class entry, of which only the first field is checked below.
            var environment = new Dictionary<string, string>
            {
                { "AlviRelAgent_DisableAppPools", "Pool1|Pool2" },
                { "AlviRelAgent_Profiler_Classes", "MyLib|1|0|1" },
            };

            // With migration, each pool becomes an IIS profiler entry named by its application
            // pool, and the class entry becomes a filter.
            Assert.Equal(0, _machine.Run(environment, "-CommandLine"));

            XElement agents = _machine.ReadConfigXml().Element("app-agents");
            Assert.Equal(new[] { "Pool1", "Pool2" }, agents.Element("IIS").Element("profilers").Elements().Select(p => (string)p.Attribute("application-pool")));
            XElement filter = agents.Element("profiler").Element("filters").Elements().Single();
            Assert.Equal("MyLib", (string)filter.Attribute("text"));
            // Complete
            Assert.Equal("3", _machine.AgentValue("ConfigUpgradeStatus"));

            // A second machine with the same variables and -NoMigration: the filter is still
            // written, but the pools produce no IIS section.
            using (var other = new Machine())
            {
                Assert.Equal(0, other.Run(environment, "-CommandLine", "-NoMigration"));

                agents = other.ReadConfigXml().Element("app-agents");
                Assert.Null(agents.Element("IIS"));
                Assert.Equal("MyLib", (string)agents.Element("profiler").Element("filters").Elements().Single().Attribute("text"));
            }
        }

        [Fact]
        public void DeleteOldConfigRemovesTheGlobalConfigurationFile()
        {
            // A minimal global config file in the install folder, which -DeleteOldConfig must
            // remove.
            string global = Path.Combine(_machine.Install, "AgentGlobalConfig.xml");
            new XElement("AlviRelAgent", new XElement("app-agent-configuration")).Save(global);

            Assert.Equal(0, _machine.Run("-CommandLine", "-DeleteOldConfig"));

            Assert.False(File.Exists(global));
        }

        [Fact]
        public void EnableInProcessesMigratesTheServiceRunningTheProcessIntoWindowsServices()
        {
            // The folder name has a space, so the service command line quotes the path to
            // Worker.exe.
            string folder = Directory.CreateDirectory(Path.Combine(_machine.Root, "Order Jobs")).FullName;
            new XElement("configuration", new XElement("AlviRelAgent", new XElement("controller-info",
                new XElement("controller-host", "127.0.0.1"), new XElement("controller-port", _machine.Port),
                new XElement("account-name", "acme"), new XElement("account-access-key", "key-1"),
                new XElement("application-name", "Shop"), new XElement("tier-name", "Jobs"))))
                .Save(Path.Combine(folder, "Worker.exe.config"));
            // The service runs Worker.exe from that folder with an argument. The config beside the
            // exe supplies the controller and the Jobs tier that end up in config.xml.
            _machine.InstallService("orderworker", "Order Worker", "\"" + Path.Combine(folder, "Worker.exe") + "\" -service");
            _machine.InstallCoordinator(1);

            // Of the two processes named, only Worker.exe is run by an installed service.
            Assert.Equal(0, _machine.Run(new Dictionary<string, string> { { "AlviRelAgent_EnableInProcesses", "Worker.exe|Mailer.exe" } }, "-CommandLine"));

            XElement written = _machine.ReadConfigXml();
            XElement service = written.Element("app-agents").Element("windows-services").Elements().Single();
            Assert.Equal("orderworker", (string)service.Attribute("name"));
            // Enabled is the default, which is left out.
            Assert.Null(service.Attribute("enabled"));
            Assert.Equal("Jobs", (string)service.Element("tier").Attribute("name"));
            // No service runs Mailer.exe: the service list answers an empty list, never null, so it is dropped.
            Assert.Null(written.Element("app-agents").Element("standalone-applications"));
            XElement controller = written.Element("controller");
            Assert.Equal("127.0.0.1", (string)controller.Attribute("host"));
            Assert.Equal(_machine.Port, (int)controller.Attribute("port"));
            Assert.Equal("Shop", (string)controller.Element("application").Attribute("name"));
            Assert.Equal("acme", (string)controller.Element("account").Attribute("name"));
        }

        [Fact]
        public void AccessKeyAndSecuredCredentialsRewriteTheControllerAccount()
        {
            // Sets the config upgrade to the value that the upgrade test reads back as complete.
            _machine.SetAgentValue("ConfigUpgradeStatus", "int", 3);
            _machine.WriteConfigXml(new XElement("alvirel-agent",
                new XElement("controller", new XAttribute("host", "127.0.0.1"), new XAttribute("port", _machine.Port),
                    new XElement("application", new XAttribute("name", "Shop")),
                    new XElement("account", new XAttribute("name", "acme"), new XAttribute("password", "key-1")))));

            // With a host and an application in config.xml, each run restarts the coordinator,
            // which fails here until the service is installed.
            Assert.Equal(1, _machine.Run("-CommandLine", "-ControllerAccessKey", "key-2"));
            // The new key is written even though the run exits with 1.
            Assert.Equal("key-2", (string)_machine.ReadConfigXml().Element("controller").Element("account").Attribute("password"));

            _machine.InstallCoordinator(1);
            // -SecuredCredentials drops the account element and marks the controller secure. With
            // the coordinator installed, the run exits 0 and leaves the coordinator at status 4.
            Assert.Equal(0, _machine.Run("-CommandLine", "-SecuredCredentials", "-ControllerAccessKey", "key-3"));
            XElement controller = _machine.ReadConfigXml().Element("controller");
            Assert.True((bool)controller.Attribute("secure"));
            Assert.Null(controller.Element("account"));
            Assert.Equal("4", _machine.CoordinatorStatus());
        }

        /// <summary>
        /// Log-folder permissions with the default accounts turned off and only NETWORK SERVICE
        /// listed.
        /// </summary>
        private XElement Accounts()
        {
            return new XElement("logFileFolderAccessPermissions", new XAttribute("defaultAccountsEnabled", "false"),
                new XElement("account", new XAttribute("name", NetworkService), new XAttribute("displayName", "NETWORK SERVICE")));
        }

        /// <summary>
        /// Builds the new-layout setup: the log folder, the permissions, and an agent section with
        /// the controller, application, account and an empty machine-agent element.
        /// </summary>
        private XElement NewLayout(XAttribute port)
        {
            return new XElement("galvovo",
                new XElement("logFileDirectory", new XAttribute("directory", LogFolder)),
                Accounts(),
                new XElement("alvirel-agent",
                    new XElement("controller", new XAttribute("host", "127.0.0.1"), port,
                        new XElement("application", new XAttribute("name", "Shop")),
                        new XElement("account", new XAttribute("name", "acme"), new XAttribute("password", "key-1"))),
                    new XElement("machine-agent")));
        }

        /// <summary>
        /// Saves the setup under the machine's root and returns the path that "-c" takes.
        /// </summary>
        private string Write(string name, XElement setup)
        {
            string path = Path.Combine(_machine.Root, name);
            setup.Save(path);
            return path;
        }

        /// <summary>
        /// Reads fileName from the log config's only NLog target; Single throws if there are none
        /// or several.
        /// </summary>
        private string LogFileName()
        {
            return (string)XElement.Load(_machine.LogConfig).Descendants(Machine.NLog + "target").Single().Attribute("fileName");
        }
    }
}
