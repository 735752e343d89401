namespace ControllerStub
{
    /// <summary>
    /// A backend and what it is resolved to: a tier id, or an application component node id; 0
    /// while unresolved.
    /// </summary>
    public sealed class StubBackend
    {
        internal StubBackend(int id, string name, string exitPointType)
        {
            Id = id;
            Name = name;
            ExitPointType = exitPointType;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string ExitPointType { get; private set; }
        public int TierId { get; set; }
        public int ApplicationComponentNodeId { get; set; }
    }
}
