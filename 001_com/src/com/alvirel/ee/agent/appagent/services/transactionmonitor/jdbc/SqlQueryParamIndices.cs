/*
 * Pairs upper-cased SQL query text with the data-gatherer configurations that apply to it. Both
 * are set once in the constructor, and the array is returned as stored, so callers share it.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class SqlQueryParamIndices
	{
		public readonly string sqlQueryUpperCase;
		private readonly MethodInvocationDataGathererConfig[] dataGathererConfigs;

		public SqlQueryParamIndices(string sqlQueryUpperCase, MethodInvocationDataGathererConfig[] dataGathererConfigs)
		{
			this.sqlQueryUpperCase = sqlQueryUpperCase;
			this.dataGathererConfigs = dataGathererConfigs;
		}

		public virtual MethodInvocationDataGathererConfig[] getDataGathererConfigs()
		{
			return dataGathererConfigs;
		}
	}
}
