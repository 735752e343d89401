using com.alvirel.ee.util;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// getCrcToStringValue always returns null.
	/// </summary>
	public class CRCPurgeRequest
	{
		/// <summary>
		/// Method for debugging rate limiting issues where the CRC is not getting purged.
		/// We need to make sure this gets accessed only when need it in debug mode.
		/// </summary>
		public string getCrcToStringValue()
		{
		    return null;
		}
	}
}
