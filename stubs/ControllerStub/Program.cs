// Stand-in for the AlviRel Controller, the remote server that the agents, the coordinator and the
// setup tools report to and take commands from. It is not rebuilt: this plain HTTP server on
// 127.0.0.1 answers the calls the code makes, computing each answer from the request.
using System;
using System.Threading;

namespace ControllerStub
{
    public static class Program
    {
        /// <summary>
        /// ControllerStub.exe [--port 8090] [--account customer1] [--key secret] [--node-property name=value]... [--custom-logger Namespace.Class.Method]... [--slow-threshold btName=ms]... [--ete-demarcation btName=Namespace.Class.Method]... [--error-page name=urlText]... [--analytics true] [--log-capture true] [--eum true] [--secapp-block command]... [--poco-entry-point Namespace.Class.Method=btName]... [--service-endpoint Namespace.Class.Method=name]... [--info-point Namespace.Class.Method=name]... [--data-gatherer Namespace.Class.Method=pocoBtName]... [--deployer-config environment=config.xml]... [--stop-reporting true]
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 8090;
            string account = "customer1";
            string key = "secret";
            var nodeProperties = new System.Collections.Generic.Dictionary<string, string>();
            var customLoggers = new System.Collections.Generic.List<string>();
            var slowThresholds = new System.Collections.Generic.Dictionary<string, int>();
            var demarcations = new System.Collections.Generic.Dictionary<string, string>();
            var errorPages = new System.Collections.Generic.Dictionary<string, string>();
            bool analytics = false;
            bool logCapture = false;
            bool eum = false;
            bool stopReporting = false;
            var deployerConfigs = new System.Collections.Generic.Dictionary<string, string>();
            var blockedCommands = new System.Collections.Generic.List<string>();
            var pocoEntryPoints = new System.Collections.Generic.Dictionary<string, string>();
            var serviceEndpoints = new System.Collections.Generic.Dictionary<string, string>();
            var infoPoints = new System.Collections.Generic.Dictionary<string, string>();
            var dataGatherers = new System.Collections.Generic.Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(args[i + 1]);
                        break;
                    case "--account":
                        account = args[i + 1];
                        break;
                    case "--key":
                        key = args[i + 1];
                        break;
                    case "--node-property":
                        string[] property = args[i + 1].Split(new[] { '=' }, 2);
                        nodeProperties[property[0]] = property.Length > 1 ? property[1] : string.Empty;
                        break;
                    case "--custom-logger":
                        customLoggers.Add(args[i + 1]);
                        break;
                    case "--slow-threshold":
                        string[] threshold = args[i + 1].Split('=');
                        slowThresholds[threshold[0]] = int.Parse(threshold[1]);
                        break;
                    case "--ete-demarcation":
                        string[] demarcation = args[i + 1].Split('=');
                        demarcations[demarcation[0]] = demarcation[1];
                        break;
                    case "--error-page":
                        string[] page = args[i + 1].Split(new[] { '=' }, 2);
                        errorPages[page[0]] = page[1];
                        break;
                    case "--analytics":
                        analytics = bool.Parse(args[i + 1]);
                        break;
                    case "--log-capture":
                        logCapture = bool.Parse(args[i + 1]);
                        break;
                    case "--eum":
                        eum = bool.Parse(args[i + 1]);
                        break;
                    case "--secapp-block":
                        blockedCommands.Add(args[i + 1]);
                        break;
                    case "--poco-entry-point":
                        string[] entryPoint = args[i + 1].Split(new[] { '=' }, 2);
                        pocoEntryPoints[entryPoint[0]] = entryPoint[1];
                        break;
                    case "--service-endpoint":
                        string[] endpoint = args[i + 1].Split(new[] { '=' }, 2);
                        serviceEndpoints[endpoint[0]] = endpoint[1];
                        break;
                    case "--info-point":
                        string[] infoPoint = args[i + 1].Split(new[] { '=' }, 2);
                        infoPoints[infoPoint[0]] = infoPoint[1];
                        break;
                    case "--data-gatherer":
                        string[] gatherer = args[i + 1].Split(new[] { '=' }, 2);
                        dataGatherers[gatherer[0]] = gatherer[1];
                        break;
                    case "--deployer-config":
                        string[] deployerConfig = args[i + 1].Split(new[] { '=' }, 2);
                        deployerConfigs[deployerConfig[0]] = System.IO.File.ReadAllText(deployerConfig[1]);
                        break;
                    case "--stop-reporting":
                        stopReporting = bool.Parse(args[i + 1]);
                        break;
                    default:
                        Console.Error.WriteLine("Usage: ControllerStub.exe [--port 8090] [--account customer1] [--key secret] [--node-property name=value]... [--custom-logger Namespace.Class.Method]... [--slow-threshold btName=ms]... [--ete-demarcation btName=Namespace.Class.Method]... [--error-page name=urlText]... [--analytics true] [--log-capture true] [--eum true] [--secapp-block command]... [--poco-entry-point Namespace.Class.Method=btName]... [--service-endpoint Namespace.Class.Method=name]... [--info-point Namespace.Class.Method=name]... [--data-gatherer Namespace.Class.Method=pocoBtName]... [--deployer-config environment=config.xml]... [--stop-reporting true]");
                        return 1;
                }
            }

            using (var server = new ControllerServer(port, account, key) { AnalyticsEnabled = analytics, LogCaptureRequested = logCapture, EumEnabled = eum, StopAgentFromReporting = stopReporting })
            {
                foreach (var property in nodeProperties)
                {
                    server.NodeProperties.Add(property);
                }
                server.BlockedCommands.AddRange(blockedCommands);
                foreach (string logger in customLoggers)
                {
                    server.CustomLoggers.Add(logger);
                }
                foreach (var page in errorPages)
                {
                    server.ErrorRedirectPages.Add(page);
                }
                foreach (var threshold in slowThresholds)
                {
                    server.SlowThresholds.Add(threshold);
                }
                foreach (var entryPoint in pocoEntryPoints)
                {
                    server.PocoEntryPoints.Add(entryPoint);
                }
                foreach (var endpoint in serviceEndpoints)
                {
                    server.ServiceEndpoints.Add(endpoint);
                }
                foreach (var infoPoint in infoPoints)
                {
                    server.InfoPoints.Add(infoPoint);
                }
                foreach (var gatherer in dataGatherers)
                {
                    server.DataGatherers.Add(gatherer);
                }
                foreach (var demarcation in demarcations)
                {
                    server.EndToEndDemarcations.Add(demarcation);
                }
                foreach (var deployerConfig in deployerConfigs)
                {
                    server.AssignDeployerConfiguration(deployerConfig.Key, deployerConfig.Value);
                }
                Console.WriteLine("Controller stand-in on http://127.0.0.1:{0}/ for account {1}", port, account);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
