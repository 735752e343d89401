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
            : this(staySeconds, environment, null, calls)
        {
        }

        /// <summary>
        /// With the stand-in set up before the host starts (node properties, custom loggers, BTs with
        /// slow thresholds, EUM).
        /// </summary>
        public ProfilerHostRun(Action<ControllerServer> setUp, int staySeconds, params string[] calls)
            : this(staySeconds, null, setUp, calls)
        {
        }

        /// <summary>
        /// With the host's environment and the stand-in's set-up; the standalone configuration names
        /// the stand-in as the analytics agent.
        /// </summary>
        public ProfilerHostRun(int staySeconds, IDictionary<string, string> environment, Action<ControllerServer> setUp, params string[] calls)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Controller = new ControllerServer(port, "customer1", "secret");
            setUp?.Invoke(Controller);

            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "ProfilerHost")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            string config = Path.Combine(Path.GetTempPath(), "profilerhost-" + port + ".json");
            File.WriteAllText(config, File.ReadAllText(Path.Combine(root, "stubs", "ProfilerHost", "standalone.json")).Replace("8090", port.ToString()));
            string arguments = Path.Combine(root, "stubs", "ProfilerHost", "bin", "Debug", "net48", "ProfilerHost.exe")
                + " --standalone " + config + " HostApp --stay " + staySeconds;
            foreach (string call in calls)
            {
                arguments += " --call " + call;
            }
            var start = new ProcessStartInfo("mono", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            foreach (var variable in environment ?? new Dictionary<string, string>())
            {
                start.EnvironmentVariables[variable.Key] = variable.Value;
            }
            using (Process host = Process.Start(start))
            {
                Output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
            }
            File.Delete(config);
        }

        public void Dispose()
        {
            Controller.Dispose();
        }
    }
}
