namespace com.alvirel.ee.agent.appagent.services.bciengine.spi.filters
{
    /// <summary>
    /// Used when a rule matches by class information only, which lets the class engine match more
    /// efficiently.
    /// </summary>
    public class ClassFilter
    {
    }
}
