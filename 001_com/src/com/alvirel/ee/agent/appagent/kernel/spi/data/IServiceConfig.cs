using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.kernel.spi.data
{

    /// <summary>
	/// Service configuration data that encapsulates the following information:
	/// - service package name (<b>Required</b>): java package that defines the ServiceInfo class
	/// - service implementation class name (<b>Optional</b>):
	///     - if not set, returns the default service implementation for the given package 
	///     - if set, return the specific service implementation class identified by serviceImplClassName
	/// - service configuration properties (<b>Optional</b>): a map of name-value pairs specific to the particular implementation.
	/// </summary>
	public interface IServiceConfig
    {
        /// <summary>
        /// Gets the service implementation class name. 
        /// </summary>
        /// <returns> service package </returns>
        string getServiceImplementationClassName();

        /// <summary>
        /// Gets the config properties.
        /// </summary>
        /// <returns> config properties </returns>
        ADMap<string, string> getConfigProperties();

        /// <summary>
        /// Service-specific config data, such as parsed XML, separate from the flat property map.
        /// </summary>
        IServiceConfigData getCustomConfig();
    }
}
