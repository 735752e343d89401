/*
 * Lets an entry-point interceptor report its entry-point type as a string.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface ITransactionEntryPointInterceptor
	{
		string getEntryPointType();
	}
}
