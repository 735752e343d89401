using System;
using System.Linq;
using System.Xml.Linq;

namespace ControllerStub
{
    /// <summary>
    /// /controller/rest/applications and below: the applications the stand-in holds, their tiers,
    /// nodes and backends, answered as XML from what it holds; posted tiers and backend
    /// resolutions change what it holds.
    /// </summary>
    internal sealed class ApplicationsHandler
    {
        private const string Xml = "application/xml; charset=utf-8";
        private readonly ControllerServer _server;

        public ApplicationsHandler(ControllerServer server)
        {
            _server = server;
        }

        /// <summary>
        /// GET: 401 unless the Basic credentials match; else the names of the applications.
        /// </summary>
        public StubResponse List(ReceivedRequest request)
        {
            if (!_server.IsAuthorized(request))
            {
                return new StubResponse(401, "Unauthorized");
            }
            return new StubResponse(200, Text(new XElement("applications",
                _server.Applications.Select(a => new XElement("application", new XElement("name", a.Name))))), Xml);
        }

        public StubResponse Tiers(ReceivedRequest request)
        {
            return Answer(request, application => new XElement("tiers", application.Tiers.Select(t => new XElement("tier",
                new XElement("id", t.Id),
                new XElement("name", t.Name),
                t.AgentType == null ? null : new XElement("agentType", t.AgentType),
                new XElement("numberOfNodes", application.Nodes.Count(n => n.Tier == t))))));
        }

        public StubResponse Nodes(ReceivedRequest request)
        {
            return Answer(request, application => new XElement("nodes", application.Nodes.Select(n => new XElement("node",
                new XElement("id", n.Id),
                new XElement("name", n.Name),
                new XElement("tierId", n.Tier.Id),
                new XElement("tierName", n.Tier.Name),
                new XElement("machineAgentPresent", false),
                new XElement("appAgentPresent", true)))));
        }

        public StubResponse Backends(ReceivedRequest request)
        {
            return Answer(request, application => new XElement("backends", application.Backends.Select(b => new XElement("backend",
                new XElement("id", b.Id),
                new XElement("name", b.Name),
                new XElement("exitPointType", b.ExitPointType),
                new XElement("tierId", b.TierId),
                new XElement("applicationComponentNodeId", b.ApplicationComponentNodeId)))));
        }

        /// <summary>
        /// POST &lt;tiers&gt;&lt;tier&gt;&lt;name/&gt;: adds the tier (409 when the name is taken)
        /// and answers it with its new id.
        /// </summary>
        public StubResponse CreateTiers(ReceivedRequest request)
        {
            return Answer(request, application =>
            {
                var names = XElement.Parse(request.Body).Elements("tier").Select(t => (string)t.Element("name")).ToList();
                if (names.Any(n => string.IsNullOrEmpty(n) || application.Tiers.Any(t => t.Name == n)))
                {
                    throw new ArgumentException("A tier needs a new name");
                }
                return new XElement("tiers", names.Select(n => application.AddTier(n, null)).Select(t => new XElement("tier",
                    new XElement("id", t.Id), new XElement("name", t.Name))));
            });
        }

        /// <summary>
        /// POST &lt;backends&gt;&lt;backend&gt;&lt;id/&gt; with &lt;tierId/&gt; or
        /// &lt;applicationComponentNodeId/&gt;: records each backend's resolution; an id the
        /// application does not hold refuses the whole post.
        /// </summary>
        public StubResponse ResolveBackends(ReceivedRequest request)
        {
            return Answer(request, application =>
            {
                var resolutions = XElement.Parse(request.Body).Elements("backend").Select(e => new
                {
                    Backend = application.Backends.Single(b => b.Id == (int)e.Element("id")),
                    TierId = (int?)e.Element("tierId") ?? 0,
                    NodeId = (int?)e.Element("applicationComponentNodeId") ?? 0,
                }).ToList();
                if (resolutions.Any(r => (r.TierId != 0 && application.Tiers.All(t => t.Id != r.TierId))
                    || (r.NodeId != 0 && application.Nodes.All(n => n.Id != r.NodeId))))
                {
                    throw new ArgumentException("No such tier or node");
                }
                foreach (var resolution in resolutions)
                {
                    resolution.Backend.TierId = resolution.TierId;
                    resolution.Backend.ApplicationComponentNodeId = resolution.NodeId;
                }
                return new XElement("backends");
            });
        }

        /// <summary>
        /// An empty list as an opening and a closing tag, "&lt;applications&gt;&lt;/applications&gt;".
        /// </summary>
        private static string Text(XElement list)
        {
            if (list.IsEmpty)
            {
                list.Value = string.Empty;
            }
            return list.ToString();
        }

        /// <summary>
        /// 401 unless authorized, 404 for an application the stand-in does not hold, 400 when the
        /// body is refused; else 200 with the element built.
        /// </summary>
        private StubResponse Answer(ReceivedRequest request, Func<StubApplication, XElement> answer)
        {
            if (!_server.IsAuthorized(request))
            {
                return new StubResponse(401, "Unauthorized");
            }
            string name = Uri.UnescapeDataString(request.Path.Split('/')[4]);
            StubApplication application = _server.Applications.FirstOrDefault(a => a.Name == name);
            if (application == null)
            {
                return new StubResponse(404, "No such application: " + name);
            }
            try
            {
                lock (_server)
                {
                    return new StubResponse(200, Text(answer(application)), Xml);
                }
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is System.Xml.XmlException)
            {
                return new StubResponse(400, e.Message);
            }
        }
    }
}
