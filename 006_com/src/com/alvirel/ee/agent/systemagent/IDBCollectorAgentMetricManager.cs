namespace com.alvirel.ee.agent.systemagent
{
    /// <summary>
    /// The internal metric manager of a database collector agent; a machine agent has none and
    /// answers null from IMachineAgent.getCollectorInternalMetricManager.
    /// </summary>
    public interface IDBCollectorAgentMetricManager
    {
    }
}
