/*
 * Holds a map from a nullable long backend key to the per-query SQL parameter configuration for
 * that backend. The map passed in is stored and returned as is, without copying.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class SqlParamsConfiguredPerBackend
	{
		private readonly ADMap<long?, SqlQueryParamIndicesPerQuery> paramIndicesForBackendMap;

		public SqlParamsConfiguredPerBackend(ADMap<long?, SqlQueryParamIndicesPerQuery> paramIndicesForBackendMap)
		{
			this.paramIndicesForBackendMap = paramIndicesForBackendMap;
		}

		public virtual ADMap<long?, SqlQueryParamIndicesPerQuery> getParamIndicesForBackendMap()
		{
			return paramIndicesForBackendMap;
		}
	}
}
