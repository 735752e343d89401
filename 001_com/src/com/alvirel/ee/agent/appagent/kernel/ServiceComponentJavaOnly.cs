namespace com.alvirel.ee.agent.appagent.kernel
{
    /// <summary>
    /// The part of the dagger component that only the Java agent has; empty on .NET.
    /// </summary>
    public interface ServiceComponentJavaOnly
    {
    }
}
