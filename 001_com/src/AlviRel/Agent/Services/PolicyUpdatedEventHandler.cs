namespace AlviRel.Agent.Services
{
    /// <summary>
    /// A handler for notifying policy updated events
    /// </summary>
    public delegate void PolicyUpdatedEventHandler(PolicyUpdatedEventArgs args);
}
