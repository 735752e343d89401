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
        /// ControllerStub.exe [--port 8090] [--account customer1] [--key secret] [--node-property name=value]... [--custom-logger Namespace.Class.Method]... [--slow-threshold btName=ms]... [--error-page name=urlText]... [--analytics true] [--log-capture true] [--eum true] [--secapp-block command]...
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 8090;
            string account = "customer1";
            string key = "secret";
            var nodeProperties = new System.Collections.Generic.Dictionary<string, string>();
            var customLoggers = new System.Collections.Generic.List<string>();
            var slowThresholds = new System.Collections.Generic.Dictionary<string, int>();
            var errorPages = new System.Collections.Generic.Dictionary<string, string>();
            bool analytics = false;
            bool logCapture = false;
            bool eum = false;
            var blockedCommands = new System.Collections.Generic.List<string>();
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
                    default:
                        Console.Error.WriteLine("Usage: ControllerStub.exe [--port 8090] [--account customer1] [--key secret] [--node-property name=value]... [--custom-logger Namespace.Class.Method]... [--slow-threshold btName=ms]... [--error-page name=urlText]... [--analytics true] [--log-capture true] [--eum true] [--secapp-block command]...");
                        return 1;
                }
            }

            using (var server = new ControllerServer(port, account, key) { AnalyticsEnabled = analytics, LogCaptureRequested = logCapture, EumEnabled = eum })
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
                Console.WriteLine("Controller stand-in on http://127.0.0.1:{0}/ for account {1}", port, account);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
