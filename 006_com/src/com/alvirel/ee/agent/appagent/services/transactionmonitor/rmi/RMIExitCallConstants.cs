/*
 * Names the RMI exit call properties: host, port, protocol, URL, target.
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
