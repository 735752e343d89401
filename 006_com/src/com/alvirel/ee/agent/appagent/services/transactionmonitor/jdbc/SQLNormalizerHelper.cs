/*
 * GetChars copies a string into a new char array; a null value throws NullReferenceException.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class SQLNormalizerHelper
	{
		internal static char[] charTable;

		internal static char[] GetChars(string value)
		{
			return value.ToCharArray();
		}
	}
}
