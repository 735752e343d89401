/*
 * Treats a returned value as a result set only when it is a DataSet.
 */
using System.Data;

namespace com.alvirel.ee.agent.util.transactionmonitor
{
	public static class EntryExitPointTypeUtilsHelper
	{
		public static bool isResultSet(object returnValue)
		{
			return returnValue is DataSet;
		}
	}
}
