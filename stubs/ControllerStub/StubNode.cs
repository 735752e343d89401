using System.Collections.Generic;

namespace ControllerStub
{
    public sealed class StubNode
    {
        internal StubNode(int id, string name, StubTier tier)
        {
            Id = id;
            Name = name;
            Tier = tier;
            Reports = new List<ReceivedRequest>();
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public StubTier Tier { get; private set; }

        /// <summary>
        /// What the node's app agent posted (metrics, snapshots, events, top summary stats), oldest first.
        /// </summary>
        public List<ReceivedRequest> Reports { get; private set; }
    }
}
