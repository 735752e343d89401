/*
 * Five keys that describe an RMI exit call: host, port, protocol, URL and target.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.rmi
{
	public enum RMIExitCallConstants
	{
		HOST,
		PORT,
		PROTOCOL,
		URL,
		TARGET
	}
}
