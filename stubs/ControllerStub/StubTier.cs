namespace ControllerStub
{
    public sealed class StubTier
    {
        internal StubTier(int id, string name, string agentType)
        {
            Id = id;
            Name = name;
            AgentType = agentType;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string AgentType { get; private set; }
    }
}
