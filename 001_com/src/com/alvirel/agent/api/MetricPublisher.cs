namespace com.alvirel.agent.api
{
    /// <summary>
    /// The agent SDK's publisher of custom metrics, which the life cycle manager hands out.
    /// </summary>
    public interface MetricPublisher
    {
    }
}
