namespace ControllerStub
{
    public sealed class StubNode
    {
        internal StubNode(int id, string name, StubTier tier)
        {
            Id = id;
            Name = name;
            Tier = tier;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public StubTier Tier { get; private set; }
    }
}
