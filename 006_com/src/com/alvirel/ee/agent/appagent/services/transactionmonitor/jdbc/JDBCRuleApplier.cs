/*
 * Apply is virtual and does nothing itself, so any behavior comes from an override.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class JDBCRuleApplier
	{
		internal virtual void Apply()
		{
		}
	}
}
