namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
    /// The host that runs the agent kernel in the process.
    /// </summary>
    public interface IKernelHost
    {
    }
}
