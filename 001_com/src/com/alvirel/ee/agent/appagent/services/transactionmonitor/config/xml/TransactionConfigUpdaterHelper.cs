namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
	/// <summary>
	/// Declares no members.
	/// </summary>
	public class TransactionConfigUpdaterHelper
	{
	}
}
