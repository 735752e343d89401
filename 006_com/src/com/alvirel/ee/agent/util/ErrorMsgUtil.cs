/*
 * Builds the start of an error message naming the current transaction.
 */
namespace com.alvirel.ee.agent.util
{
	
	using ICurrentTransactionContextBase=com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.ICurrentTransactionContextBase;
	
	
	public class ErrorMsgUtil
	{
		public static string getErrorMsgPrefix(ICurrentTransactionContextBase currentThreadContext)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			b.Append("For transaction [");
			// If the name is null, the result is just "For transaction [". A null context throws
			// before anything is appended.
			if (currentThreadContext.getActivityName() != null)
			{
				b.Append(currentThreadContext.getActivityName());
			}
			return b.ToString();
		}
	}
}
