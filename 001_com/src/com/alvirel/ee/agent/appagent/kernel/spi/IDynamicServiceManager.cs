namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
    /// Lets dynamic services read node properties by key.
    /// </summary>
    public interface IDynamicServiceManager
    {

        /// <param name="key"> </param>
        /// <returns> node property </returns>
        string getNodeProperty(string key);
    }
}
