using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace ControllerStub
{
    /// <summary>
    /// The HTTP server of the controller stand-in: one handler per route (the agents'
    /// /controller/instance/... calls 401 unless IsAuthorized), and every request kept in Received
    /// for tests to read back.
    /// </summary>
    public sealed class ControllerServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Func<ReceivedRequest, StubResponse>> _routes =
            new Dictionary<string, Func<ReceivedRequest, StubResponse>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<ReceivedRequest> _received = new List<ReceivedRequest>();
        private readonly List<StubApplication> _applications = new List<StubApplication>();
        private readonly Thread _thread;
        private readonly List<long> _historicalNodes = new List<long>();
        private readonly DeployerHandler _deployer = new DeployerHandler();
        private int _lastId;

        public ControllerServer(int port, string account, string accessKey)
        {
            Account = account;
            AccessKey = accessKey;

            var applications = new ApplicationsHandler(this);
            Map("GET", "/controller/rest/applications", applications.List);
            Map("GET", "/controller/rest/applications/{app}/tiers", applications.Tiers);
            Map("POST", "/controller/rest/applications/{app}/tiers", applications.CreateTiers);
            Map("GET", "/controller/rest/applications/{app}/nodes", applications.Nodes);
            Map("GET", "/controller/rest/applications/{app}/backends", applications.Backends);
            Map("POST", "/controller/rest/applications/{app}/backends", applications.ResolveBackends);

            var machineAgents = new MachineAgentsHandler(this);
            Map("POST", "/controller/instance/0/systemagentregistration", machineAgents.Register);
            Map("POST", "/controller/instance/{machine}/systemagentreregistration", machineAgents.Reregister);
            Map("POST", "/controller/instance/{machine}/current-time", machineAgents.CurrentTime);
            Map("POST", "/controller/instance/{machine}/metricregistration", machineAgents.RegisterMetrics);
            var appAgents = new AppAgentsHandler(this, machineAgents);
            Map("POST", "/controller/instance/{machine}/applicationConfiguration_PB_", appAgents.ApplicationConfiguration);
            Map("POST", "/controller/instance/{machine}/btregistration_PB_", appAgents.RegisterTransactions);
            Map("POST", "/controller/instance/{machine}/events_PB_", appAgents.Record);
            Map("POST", "/controller/instance/{machine}/metrics_PB_", appAgents.Record);
            Map("POST", "/controller/instance/{machine}/snapshotdata_PB_", appAgents.Record);
            Map("POST", "/controller/instance/{machine}/topsummarystats_PB_", appAgents.Record);
            Map("POST", "/controller/instance/{machine}/fileupload", appAgents.FileUpload);
            Map("POST", "/controller/instance/{machine}/multiAppAppWideConfiguration_PB_", machineAgents.AppWideConfiguration);
            Map("POST", "/controller/rest/mark-nodes-historical", machineAgents.MarkNodesHistorical);
            var secApp = new SecAppHandler(this);
            Map("POST", "/controller/secapp/authenticate", secApp.Authenticate);
            Map("POST", "/controller/secapp/register", secApp.Register);
            Map("POST", "/controller/secapp/events", secApp.Report);
            Map("POST", "/controller/secapp/vulnerabilities", secApp.Report);
            // The analytics agent's sinks (a separate server, taken here too): the records are kept
            // in Received.
            Map("POST", "/v2/sinks/{sink}", request => new StubResponse(200, string.Empty));

            Map("GET", "/controller/rest/v1/deployer/environment/{env}/update-time", _deployer.EnvironmentUpdateTime);
            Map("GET", "/controller/rest/v1/deployer/environment/{env}/configuration/update-time", _deployer.ConfigurationUpdateTime);
            Map("GET", "/controller/rest/v1/deployer/environment/{env}/configuration", _deployer.Configuration);
            Map("POST", "/controller/rest/v1/deployer/environment/{env}/register", _deployer.Register);

            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "ControllerStub" };
            _thread.Start();
        }

        public string Account { get; private set; }

        /// <summary>
        /// The node properties (name, value) every app agent node gets when it registers, as set at
        /// the account's level.
        /// </summary>
        public readonly IDictionary<string, string> NodeProperties = new Dictionary<string, string>();

        public string AccessKey { get; private set; }

        /// <summary>
        /// The commands (wildcard patterns) the SecureApp policy blocks.
        /// </summary>
        public readonly List<string> BlockedCommands = new List<string>();

        /// <summary>
        /// The custom loggers ("Namespace.Class.Method", called as (exception, message)) every app
        /// agent node gets in its error configuration.
        /// </summary>
        public readonly IList<string> CustomLoggers = new List<string>();

        /// <summary>
        /// The error redirect pages (name, text their URL contains) every app agent node gets in its
        /// error configuration.
        /// </summary>
        public readonly IDictionary<string, string> ErrorRedirectPages = new Dictionary<string, string>();

        /// <summary>
        /// Business transactions (ASP.NET, by the name the agent gives them) every application holds
        /// from the start, each with its static slow threshold in ms (very slow at twice it).
        /// </summary>
        public readonly IDictionary<string, int> SlowThresholds = new Dictionary<string, int>();

        /// <summary>
        /// Custom POCO entry points ("Namespace.Class.Method" to the name of the BT it starts) every
        /// application holds.
        /// </summary>
        public readonly IDictionary<string, string> PocoEntryPoints = new Dictionary<string, string>();

        /// <summary>
        /// Service endpoints of POCO methods ("Namespace.Class.Method" to the endpoint's name) every
        /// application holds.
        /// </summary>
        public readonly IDictionary<string, string> ServiceEndpoints = new Dictionary<string, string>();

        /// <summary>
        /// Information points ("Namespace.Class.Method" to the information point's name) every
        /// application holds, each with the method's first parameter as its custom metric "Parameter 0".
        /// </summary>
        public readonly IDictionary<string, string> InfoPoints = new Dictionary<string, string>();

        /// <summary>
        /// Data gatherers ("Namespace.Class.Method" to the name of the POCO BT they gather for) every
        /// application holds, each gathering the method's first parameter ("Parameter 0") into the
        /// snapshots of that BT, which snapshots every call.
        /// </summary>
        public readonly IDictionary<string, string> DataGatherers = new Dictionary<string, string>();

        /// <summary>
        /// Per business transaction of SlowThresholds, the method ("Namespace.Class.Method") that
        /// ends its end-to-end latency: the application's async transaction configuration
        /// (CLASS_METHOD_DEMARCATION) and the BT's configuration naming it.
        /// </summary>
        public readonly IDictionary<string, string> EndToEndDemarcations = new Dictionary<string, string>();

        /// <summary>
        /// Whether the app agents' configuration turns analytics on for every business transaction
        /// their application registered.
        /// </summary>
        public bool AnalyticsEnabled { get; set; }

        /// <summary>
        /// Whether the app agents' configuration polls carry one log capture operation.
        /// </summary>
        public bool LogCaptureRequested { get; set; }

        /// <summary>
        /// Whether the app agents' configuration turns end user monitoring on (automatic injection).
        /// </summary>
        public bool EumEnabled { get; set; }

        /// <summary>
        /// The files uploaded to fileupload, by file name.
        /// </summary>
        public readonly IDictionary<string, byte[]> UploadedFiles = new Dictionary<string, byte[]>();

        /// <summary>
        /// What the app-wide configuration answers the machine agents: stop reporting.
        /// </summary>
        public bool StopAgentFromReporting { get; set; }

        /// <summary>
        /// The node ids marked historical so far.
        /// </summary>
        public IList<long> HistoricalNodes
        {
            get
            {
                lock (_historicalNodes)
                {
                    return _historicalNodes.ToArray();
                }
            }
        }

        /// <summary>
        /// Assigns a config.xml template to the machine (deployer environment) of that name.
        /// </summary>
        public void AssignDeployerConfiguration(string environment, string configXml)
        {
            _deployer.Assign(environment, configXml);
        }

        internal bool HasDeployerConfiguration(string environment)
        {
            return _deployer.HasTemplate(environment);
        }

        internal void MarkHistorical(IEnumerable<long> nodeIds)
        {
            lock (_historicalNodes)
            {
                _historicalNodes.AddRange(nodeIds);
            }
        }

        /// <summary>
        /// A copy of the requests received so far, oldest first.
        /// </summary>
        public IList<ReceivedRequest> Received
        {
            get
            {
                lock (_received)
                {
                    return _received.ToArray();
                }
            }
        }

        /// <summary>
        /// A copy of the applications held, in the order they were added.
        /// </summary>
        public IList<StubApplication> Applications
        {
            get
            {
                lock (this)
                {
                    return _applications.ToArray();
                }
            }
        }

        public StubApplication AddApplication(string name)
        {
            var application = new StubApplication(this, name);
            lock (this)
            {
                _applications.Add(application);
            }
            return application;
        }

        /// <summary>
        /// Ids of everything the stand-in holds, counted from 1 across all kinds.
        /// </summary>
        internal int NextId()
        {
            return Interlocked.Increment(ref _lastId);
        }

        /// <summary>
        /// True when the request's Basic credentials are "ralbevel-agent@&lt;account&gt;:&lt;key&gt;".
        /// </summary>
        public bool IsAuthorized(ReceivedRequest request)
        {
            return request.User == "ralbevel-agent@" + Account && request.Password == AccessKey;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Map(string method, string path, Func<ReceivedRequest, StubResponse> handler)
        {
            _routes[method + " " + path] = handler;
        }

        /// <summary>
        /// The handler whose route matches segment by segment, a {name} segment matching any one.
        /// </summary>
        private Func<ReceivedRequest, StubResponse> Route(string methodAndPath)
        {
            string[] segments = methodAndPath.Split('/');
            foreach (var route in _routes)
            {
                string[] template = route.Key.Split('/');
                if (template.Length == segments.Length && template.Select((t, i) =>
                    t.StartsWith("{") || string.Equals(t, segments[i], StringComparison.OrdinalIgnoreCase)).All(m => m))
                {
                    return route.Value;
                }
            }
            return null;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            StubResponse response;
            try
            {
                var request = ReceivedRequest.From(context.Request);
                lock (_received)
                {
                    _received.Add(request);
                }

                Func<ReceivedRequest, StubResponse> handler = Route(request.Method + " " + request.Path);
                response = handler == null
                    ? new StubResponse(404, "No such route: " + request.Method + " " + request.Path)
                    : request.Path.StartsWith("/controller/instance/", StringComparison.OrdinalIgnoreCase) && !IsAuthorized(request)
                    ? new StubResponse(401, "Unauthorized")
                    : handler(request);
            }
            catch (Exception e)
            {
                response = new StubResponse(500, e.ToString());
            }

            Console.WriteLine("{0} {1} -> {2}", context.Request.HttpMethod, context.Request.Url.PathAndQuery, response.Status);
            byte[] body = response.Bytes ?? Encoding.UTF8.GetBytes(response.Body ?? string.Empty);
            context.Response.StatusCode = response.Status;
            context.Response.ContentType = response.ContentType;
            context.Response.ContentLength64 = body.Length;
            using (Stream output = context.Response.OutputStream)
            {
                output.Write(body, 0, body.Length);
            }
        }
    }
}
