using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming
{
	/// <summary>
	/// <p>
	/// A naming scheme provides a naming of business transactions, and in particular is the
	/// place where processing takes place to extract configured properties.
	/// A number of standard matchpoint config properties need to be supported for every 
	/// type of web service and are thus captured here.
	/// </p>
	/// <p>
	/// For simplicity the names are consistent across all web services, i.e. these names
	/// are consistent across all web services irrespective of the underlying messaging
	/// system, i.e. HTTP, JMS and so on.  However, internally, they ARE stored in 
	/// generic business transaction bean slot - but not necessarily the transaction name!
	/// </p>
	/// </summary>
	public abstract class AWebServiceNamingScheme : INamingScheme
	{
		/// <summary>
		/// Creates an business transaction name.
		/// </summary>
		/// <param name="matchPointPayload"> Runtime context information, including "overrides" of the BT name and properties.  May <tt>null</tt>. </param>
		/// <param name="properties"> Properties configured for the given web service configuration </param>
		/// <returns> a business transaction name </returns>
		public abstract string getName(IMatchPointPayload matchPointPayload, ns<string, string> properties);
	}
}
