namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	/// <summary>
	/// Error Reporting API for portable agent plugin components
	/// </summary>
	public interface IErrorMonitor
	{
		/// <summary>
		/// Entry point for plugin components to report an error object.
		/// </summary>
		void reportError(IErrorObject errorObject);
	}
}
