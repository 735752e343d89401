namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    /// <summary>
    /// Stands where the agent's dependency graph names a container of the Java agent that has no
    /// .NET counterpart (the entry and exit point delegate containers): it holds nothing.
    /// </summary>
    public class TranslationPlaceHolder
    {
    }
}
