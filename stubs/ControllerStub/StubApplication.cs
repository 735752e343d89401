using System.Collections.Generic;

namespace ControllerStub
{
    /// <summary>
    /// An application the stand-in holds, with its tiers, the nodes the app agents registered and
    /// the backends they reported.
    /// </summary>
    public sealed class StubApplication
    {
        private readonly ControllerServer _server;

        internal StubApplication(ControllerServer server, string name)
        {
            _server = server;
            Name = name;
            Tiers = new List<StubTier>();
            Nodes = new List<StubNode>();
            Backends = new List<StubBackend>();
        }

        public string Name { get; private set; }
        public List<StubTier> Tiers { get; private set; }
        public List<StubNode> Nodes { get; private set; }
        public List<StubBackend> Backends { get; private set; }

        public StubTier AddTier(string name, string agentType)
        {
            var tier = new StubTier(_server.NextId(), name, agentType);
            lock (_server)
            {
                Tiers.Add(tier);
            }
            return tier;
        }

        public StubNode AddNode(string name, StubTier tier)
        {
            var node = new StubNode(_server.NextId(), name, tier);
            lock (_server)
            {
                Nodes.Add(node);
            }
            return node;
        }

        /// <summary>
        /// A backend reported by an app agent, not yet resolved to a tier or node.
        /// </summary>
        public StubBackend AddBackend(string name, string exitPointType)
        {
            var backend = new StubBackend(_server.NextId(), name, exitPointType);
            lock (_server)
            {
                Backends.Add(backend);
            }
            return backend;
        }
    }
}
