namespace com.alvirel.ee.agent.appagent.kernel.spi.data
{
    /// <summary>
	/// An interface for service-specific configuration data, e.g., XML file config parsed to an XML Node.
	/// </summary>
	public interface IServiceConfigData
    {
        /// <returns> the control data type </returns>
        ServiceConfigDataTypes? getConfigType();

        /// <summary>
        /// Return the control element for that service
        /// </summary>
        /// <returns> the custom service config element </returns>
        object getConfigElement();
    }

    /// <summary>
    /// XML is the only config data type defined.
    /// </summary>
    public enum ServiceConfigDataTypes
    {
        XML
    }
}
