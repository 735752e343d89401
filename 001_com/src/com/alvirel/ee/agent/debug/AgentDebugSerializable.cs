namespace com.alvirel.ee.agent.debug
{
    /// <summary>
    /// Marks the agent objects an agent debugger may receive in its events.
    /// </summary>
    public interface AgentDebugSerializable
    {
    }
}
