using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ControllerStub
{
    /// <summary>
    /// /controller/instance/{machine}/... and mark-nodes-historical: what the coordinator's machine
    /// agent calls. Registration gives each host a machine id, metric registration gives each
    /// metric name an id, the protobuf posts are kept (ControllerServer.Received) and answered
    /// with STATUS "Success"; a machine id the stand-in did not give is refused, and told to
    /// register again by the re-registration check.
    /// </summary>
    internal sealed class MachineAgentsHandler
    {
        private const string Xml = "application/xml; charset=utf-8";
        private const string Protobuf = "application/x-protobuf";
        private readonly ControllerServer _server;
        private readonly Dictionary<string, int> _machineIdByHost = new Dictionary<string, int>();
        private readonly Dictionary<string, int> _metricIdByName = new Dictionary<string, int>();
        private readonly Dictionary<string, long> _configurationTimeByApplication = new Dictionary<string, long>();

        public MachineAgentsHandler(ControllerServer server)
        {
            _server = server;
        }

        /// <summary>
        /// POST &lt;request&gt;&lt;unique-host-identifier/&gt;...: the host's machine id (new for a
        /// host not seen before) and the account key.
        /// </summary>
        public StubResponse Register(ReceivedRequest request)
        {
            string host = (string)XElement.Parse(request.Body).Element("unique-host-identifier") ?? string.Empty;
            return new StubResponse(200, new XElement("request",
                new XElement("machine-id", MachineIdOf(host)),
                new XElement("account-key", _server.AccessKey),
                new XElement("system-agent-init", "true")).ToString(), Xml);
        }

        /// <summary>
        /// The host's machine id, new for a host not seen before; the app agents' registration
        /// shares it.
        /// </summary>
        internal int MachineIdOf(string host)
        {
            lock (_machineIdByHost)
            {
                int machineId;
                if (!_machineIdByHost.TryGetValue(host, out machineId))
                {
                    machineId = _server.NextId();
                    _machineIdByHost.Add(host, machineId);
                }
                return machineId;
            }
        }

        public StubResponse Reregister(ReceivedRequest request)
        {
            return new StubResponse(200, new XElement("request",
                new XElement("system-agent-reregistration", IsKnown(request) ? "false" : "true")).ToString(), Xml);
        }

        /// <summary>
        /// current-time: the stand-in's clock, in milliseconds since 1970.
        /// </summary>
        public StubResponse CurrentTime(ReceivedRequest request)
        {
            if (!IsKnown(request))
            {
                return UnknownMachine(request);
            }
            return new StubResponse(200, new XElement("request",
                new XElement("timestamp", (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds)).ToString(), Xml);
        }

        /// <summary>
        /// POST &lt;request&gt;&lt;metric name/&gt;...: each name with its id, the same id each
        /// time a name comes again.
        /// </summary>
        public StubResponse RegisterMetrics(ReceivedRequest request)
        {
            if (!IsKnown(request))
            {
                return UnknownMachine(request);
            }
            var answer = new XElement("request");
            lock (_metricIdByName)
            {
                foreach (string name in XElement.Parse(request.Body).Elements("metric").Select(m => (string)m.Attribute("name")))
                {
                    int id;
                    if (!_metricIdByName.TryGetValue(name, out id))
                    {
                        id = _server.NextId();
                        _metricIdByName.Add(name, id);
                    }
                    answer.Add(new XElement("metric", new XAttribute("name", name), new XAttribute("id", id)));
                }
            }
            return new StubResponse(200, answer.ToString(), Xml);
        }

        /// <summary>
        /// events_PB_, metrics_PB_, snapshotdata_PB_: a payload naming the machine of the path is
        /// taken.
        /// </summary>
        public StubResponse Record(ReceivedRequest request)
        {
            if (!IsKnown(request) || MachineIdPosted(request) != MachineOf(request))
            {
                return UnknownMachine(request);
            }
            return Success(new List<KeyValuePair<string, byte[]>>());
        }

        /// <summary>
        /// multiAppAppWideConfiguration_PB_: for each application whose timestamps were posted,
        /// its configuration (AppWideConfiguration with only applicationConfigurationTimestamp = 2:
        /// the time the stand-in first held it); whether the agent is to stop reporting; whether a
        /// configuration template is assigned to the posted deployer-env-name.
        /// </summary>
        public StubResponse AppWideConfiguration(ReceivedRequest request)
        {
            if (!IsKnown(request) || MachineIdPosted(request) != MachineOf(request))
            {
                return UnknownMachine(request);
            }
            byte[] timestamps = PayloadEntries.Read(request.RawBody)
                .Where(e => e.Key == "application-name-vs-config-timestamps").Select(e => e.Value).FirstOrDefault();
            var configurations = (timestamps == null ? new List<KeyValuePair<string, byte[]>>() : PayloadEntries.Read(timestamps))
                .Select(e => new KeyValuePair<string, byte[]>(e.Key, PayloadEntries.Int64(2, ConfigurationTime(e.Key)))).ToList();
            return Success(new List<KeyValuePair<string, byte[]>>
            {
                new KeyValuePair<string, byte[]>("application-name-vs-app-wide-configuration-map", PayloadEntries.Write(configurations)),
                new KeyValuePair<string, byte[]>("stop-agent-from-reporting", PayloadEntries.Bool(_server.StopAgentFromReporting)),
                new KeyValuePair<string, byte[]>("has-agent-deployer-config", PayloadEntries.Bool(_server.HasDeployerConfiguration(PostedValue(request, "deployer-env-name") ?? string.Empty))),
            });
        }

        /// <summary>
        /// POST ?application-component-node-ids=1,2: the nodes are recorded as historical.
        /// </summary>
        public StubResponse MarkNodesHistorical(ReceivedRequest request)
        {
            string ids = (request.Query ?? string.Empty).TrimStart('?').Split('&')
                .Where(p => p.StartsWith("application-component-node-ids=", StringComparison.Ordinal))
                .Select(p => Uri.UnescapeDataString(p.Substring(p.IndexOf('=') + 1))).FirstOrDefault();
            if (string.IsNullOrEmpty(ids))
            {
                return new StubResponse(400, "No node ids");
            }
            _server.MarkHistorical(ids.Split(',').Select(long.Parse));
            return new StubResponse(200, "<request/>", Xml);
        }

        private long ConfigurationTime(string application)
        {
            lock (_configurationTimeByApplication)
            {
                long time;
                if (!_configurationTimeByApplication.TryGetValue(application, out time))
                {
                    time = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
                    _configurationTimeByApplication.Add(application, time);
                }
                return time;
            }
        }

        internal static string MachineOf(ReceivedRequest request)
        {
            return request.Path.Split('/')[3];
        }

        private static string MachineIdPosted(ReceivedRequest request)
        {
            return PostedValue(request, "machine-id");
        }

        internal static string PostedValue(ReceivedRequest request, string key)
        {
            return PayloadEntries.Read(request.RawBody).Where(e => e.Key == key)
                .Select(e => PayloadEntries.ReadValue(e.Value)).FirstOrDefault();
        }

        internal bool IsKnown(ReceivedRequest request)
        {
            lock (_machineIdByHost)
            {
                return _machineIdByHost.Values.Any(id => id.ToString() == MachineOf(request));
            }
        }

        internal static StubResponse UnknownMachine(ReceivedRequest request)
        {
            return new StubResponse(404, "No such machine: " + MachineOf(request));
        }

        internal static StubResponse Success(List<KeyValuePair<string, byte[]>> entries)
        {
            entries.Insert(0, new KeyValuePair<string, byte[]>("STATUS", PayloadEntries.String("Success")));
            return new StubResponse(200, PayloadEntries.Write(entries), Protobuf);
        }
    }
}
