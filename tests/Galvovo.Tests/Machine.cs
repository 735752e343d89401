using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;

namespace Galvovo.Tests
{
    /// <summary>
    /// A machine with the agent installed, in a temporary folder: the file-backed registry with the
    /// agent's key, the installation folder with its log config, the agent folder (DotNetAgentFolder)
    /// and copies of Galvovo.exe and of this assembly (the entry of window tests), each with a .config
    /// of its own, which the tool rewrites.
    /// </summary>
    internal sealed class Machine : IDisposable
    {
        public static readonly XNamespace NLog = "http://www.nlog-project.org/schemas/NLog.xsd";
        private string _entry = "Galvovo.exe";

        public Machine()
        {
            Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galvovo-" + Guid.NewGuid().ToString("N"))).FullName;
            Directory.CreateDirectory(Install);
            Directory.CreateDirectory(App);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, "Galvovo.exe"), Path.Combine(App, "Galvovo.exe"));
            File.Copy(Path.Combine(bin, "Galvovo.exe.config"), ExeConfig);
            File.Copy(Path.Combine(bin, "Galvovo.exe.config"), Path.Combine(App, "Galvovo.Tests.exe.config"));
            File.Copy(Path.Combine(bin, "Galvovo.Tests.exe"), Path.Combine(App, "Galvovo.Tests.exe"));
            // The tool's own log, in AgentFolder/Logs.
            File.Copy(Path.Combine(bin, "AlviRelAgentLog.config"), Path.Combine(App, "AlviRelAgentLog.config"));
            SetAgentValue("InstallationDir", "string", Install + "/");
            new XDocument(new XElement(NLog + "nlog", new XElement(NLog + "targets",
                new XElement(NLog + "target", new XAttribute("name", "file"), new XAttribute("fileName", Path.Combine(Root, "old", "AgentLog.txt"))))))
                .Save(LogConfig);
            Port = FreePort();
        }

        public string Root { get; private set; }
        public string Install { get { return Path.Combine(Root, "install"); } }
        public string App { get { return Path.Combine(Root, "app"); } }
        public string AgentFolder { get { return Path.Combine(Root, "agent"); } }
        public string Registry { get { return Path.Combine(Root, "registry"); } }
        public string ConfigXml { get { return Path.Combine(AgentFolder, "Config", "config.xml"); } }
        public string LogConfig { get { return Path.Combine(Install, "AlviRelAgentLog.config"); } }
        /// <summary>
        /// The .config of the entry assembly, where the tool saves the controller settings.
        /// </summary>
        public string ExeConfig { get { return Path.Combine(App, _entry + ".config"); } }
        public int Port { get; private set; }

        /// <summary>
        /// A value under HKLM\SOFTWARE\AlviRel\dotNet Agent, in the file format of Mono's registry.
        /// </summary>
        public void SetAgentValue(string name, string type, object value)
        {
            string key = Path.Combine(Registry, "LocalMachine", "software", "alvirel", "dotnet agent");
            string file = Path.Combine(Directory.CreateDirectory(key).FullName, "values.xml");
            XElement values = File.Exists(file) ? XElement.Load(file) : new XElement("values");
            values.Add(new XElement("value", new XAttribute("name", name), new XAttribute("type", type), value));
            values.Save(file);
        }

        /// <summary>
        /// Installs the coordinator service in the given state (ServiceControllerStatus: 1 stopped,
        /// 4 running), as the service control manager stand-in reads it.
        /// </summary>
        public void InstallCoordinator(int status)
        {
            string key = Directory.CreateDirectory(CoordinatorKey).FullName;
            new XElement("values", new XElement("value", new XAttribute("name", "Status"), new XAttribute("type", "int"), status))
                .Save(Path.Combine(key, "values.xml"));
        }

        /// <summary>
        /// Installs a service that runs the given command line (ImagePath), as the service list and
        /// WMI stand-ins read it.
        /// </summary>
        public void InstallService(string name, string displayName, string imagePath)
        {
            string key = Directory.CreateDirectory(Path.Combine(ServicesKey, name)).FullName;
            new XElement("values",
                new XElement("value", new XAttribute("name", "DisplayName"), new XAttribute("type", "string"), displayName),
                new XElement("value", new XAttribute("name", "ImagePath"), new XAttribute("type", "expand"), imagePath))
                .Save(Path.Combine(key, "values.xml"));
        }

        public string CoordinatorStatus()
        {
            return Value(CoordinatorKey, "Status");
        }

        public string AgentValue(string name)
        {
            return Value(Path.Combine(Registry, "LocalMachine", "software", "alvirel", "dotnet agent"), name);
        }

        private string ServicesKey
        {
            get { return Path.Combine(Registry, "LocalMachine", "system", "currentcontrolset", "services"); }
        }

        private string CoordinatorKey
        {
            get { return Path.Combine(ServicesKey, "alvirel.agent.coordinator_service"); }
        }

        private static string Value(string key, string name)
        {
            string file = Path.Combine(key, "values.xml");
            foreach (XElement value in XElement.Load(file).Elements("value"))
            {
                if ((string)value.Attribute("name") == name)
                {
                    return value.Value;
                }
            }
            return null;
        }

        public void WriteConfigXml(XElement agent)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigXml));
            agent.Save(ConfigXml);
        }

        public XElement ReadConfigXml()
        {
            return XElement.Load(ConfigXml);
        }

        /// <summary>
        /// The application setting the tool saved into its .config.
        /// </summary>
        public string Setting(string name)
        {
            foreach (XElement setting in XElement.Load(ExeConfig).Descendants("setting"))
            {
                if ((string)setting.Attribute("name") == name)
                {
                    return (string)setting.Element("value");
                }
            }
            return null;
        }

        /// <summary>
        /// Runs "mono Galvovo.exe args" as on a machine where this folder is installed; returns its
        /// exit code.
        /// </summary>
        public int Run(IDictionary<string, string> environment, params string[] args)
        {
            string output;
            return Start(environment, "Galvovo.exe", args, out output);
        }

        /// <summary>
        /// Runs Galvovo with its window under the given GuiDriver script, on the display of the
        /// tests; the tool saves its settings into Galvovo.Tests.exe.config then.
        /// </summary>
        public int RunWindow(string script, out string output, params string[] args)
        {
            _entry = "Galvovo.Tests.exe";
            return Start(null, _entry, new[] { script, Port.ToString() }.Concat(args).ToArray(), out output);
        }

        private int Start(IDictionary<string, string> environment, string entry, string[] args, out string output)
        {
            var start = new ProcessStartInfo("mono", "--debug \"" + Path.Combine(App, entry) + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = Root,
            };
            start.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
            start.EnvironmentVariables["CREDENTIAL_STORE_DIR"] = Path.Combine(Root, "credentials");
            start.EnvironmentVariables["DotNetAgentFolder"] = AgentFolder;
            if (environment != null)
            {
                foreach (var variable in environment)
                {
                    start.EnvironmentVariables[variable.Key] = variable.Value;
                }
            }
            using (Process process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("Galvovo did not end");
                }
                output = error.Result;
                return process.ExitCode;
            }
        }

        public int Run(params string[] args)
        {
            return Run(null, args);
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
