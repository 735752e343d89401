using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ControllerStub;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// One standalone run of the app agent under the profiler host example (its own process, as
    /// the agent is once per process), reporting to a controller stand-in held here.
    /// </summary>
    internal sealed class ProfilerHostRun : IDisposable
    {
        public readonly ControllerServer Controller;
        public readonly string Output;

        public ProfilerHostRun(int staySeconds, IDictionary<string, string> environment, params string[] calls)
            : this(staySeconds, environment, null, false, calls)
        {
        }

        /// <summary>
        /// With node properties the stand-in gives the agent's node when it registers.
        /// </summary>
        public ProfilerHostRun(int staySeconds, IDictionary<string, string> environment, IDictionary<string, string> nodeProperties, params string[] calls)
            : this(staySeconds, environment, nodeProperties, false, calls)
        {
        }

        /// <summary>
        /// With analytics, the stand-in turns analytics on for the registered transactions; the
        /// standalone configuration names the stand-in as the analytics agent either way.
        /// </summary>
        public ProfilerHostRun(int staySeconds, IDictionary<string, string> environment, bool analytics, params string[] calls)
            : this(staySeconds, environment, null, analytics, calls)
        {
        }

        private ProfilerHostRun(int staySeconds, IDictionary<string, string> environment, IDictionary<string, string> nodeProperties, bool analytics, string[] calls)
            : this(staySeconds, environment, nodeProperties, analytics, null, calls)
        {
        }

        /// <summary>
        /// Coordinator mode: the host without a standalone configuration and AlviRel.Coordinator.exe
        /// in console mode watching it, with the sample config.xml naming the stand-in (the pipe's
        /// socket in a folder of its own); with logCapture the stand-in's later poll asks for the
        /// agent's logs.
        /// </summary>
        public static ProfilerHostRun UnderCoordinator(int staySeconds, bool logCapture)
        {
            return new ProfilerHostRun(staySeconds, null, null, false, logCapture, new string[0]);
        }

        private ProfilerHostRun(int staySeconds, IDictionary<string, string> environment, IDictionary<string, string> nodeProperties, bool analytics, bool? logCapture, string[] calls)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Controller = new ControllerServer(port, "customer1", "secret") { AnalyticsEnabled = analytics, LogCaptureRequested = logCapture == true };
            foreach (var property in nodeProperties ?? new Dictionary<string, string>())
            {
                Controller.NodeProperties.Add(property);
            }

            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "ProfilerHost")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            string config = Path.Combine(Path.GetTempPath(), "profilerhost-" + port + ".json");
            File.WriteAllText(config, File.ReadAllText(Path.Combine(root, "stubs", "ProfilerHost", "standalone.json")).Replace("8090", port.ToString()));
            string agentFolder = Path.Combine(Path.GetTempPath(), "profilerhost-" + port);
            Directory.CreateDirectory(Path.Combine(agentFolder, "Config"));
            File.WriteAllText(Path.Combine(agentFolder, "Config", "config.xml"),
                File.ReadAllText(Path.Combine(root, "stubs", "ControllerStub", "config.xml")).Replace("8090", port.ToString()));
            string arguments = Path.Combine(root, "stubs", "ProfilerHost", "bin", "Debug", "net48", "ProfilerHost.exe")
                + (logCapture == null ? " --standalone " + config + " HostApp" : "") + " --stay " + staySeconds;
            foreach (string call in calls)
            {
                arguments += " --call " + call;
            }
            var start = new ProcessStartInfo("mono", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["TMPDIR"] = agentFolder;
            foreach (var variable in environment ?? new Dictionary<string, string>())
            {
                start.EnvironmentVariables[variable.Key] = variable.Value;
            }
            using (Process host = Process.Start(start))
            {
                Process coordinator = null;
                if (logCapture != null)
                {
                    var coordinatorStart = new ProcessStartInfo("mono", Path.Combine(root, "006_com", "bin", "Debug", "net48", "AlviRel.Coordinator.exe") + " " + host.Id)
                        { UseShellExecute = false, RedirectStandardOutput = true };
                    coordinatorStart.EnvironmentVariables["MONO_IOMAP"] = "all";
                    coordinatorStart.EnvironmentVariables["TMPDIR"] = agentFolder;
                    coordinatorStart.EnvironmentVariables["DotNetAgentFolder"] = agentFolder;
                    coordinator = Process.Start(coordinatorStart);
                }
                Output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                if (coordinator != null && !coordinator.WaitForExit(30000))
                {
                    coordinator.Kill();
                }
            }
            File.Delete(config);
            Directory.Delete(agentFolder, true);
        }

        public void Dispose()
        {
            Controller.Dispose();
        }
    }
}
