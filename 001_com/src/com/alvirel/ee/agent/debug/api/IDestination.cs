namespace com.alvirel.ee.agent.debug.api
{
    /// <summary>
    /// Where a debugger sends its reply to an agent query.
    /// </summary>
    public interface IDestination
    {
    }
}
