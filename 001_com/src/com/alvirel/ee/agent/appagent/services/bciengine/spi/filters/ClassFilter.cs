namespace com.alvirel.ee.agent.appagent.services.bciengine.spi.filters
{
    /// <summary>
    /// Used when you just need to match by class information only. Enables the class engine to more efficiently
    /// match
    /// </summary>
    public class ClassFilter
    {
    }
}
