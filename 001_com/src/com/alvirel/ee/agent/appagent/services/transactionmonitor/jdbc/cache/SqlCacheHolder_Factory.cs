/*
 * Provider for SqlCacheHolder: every Get call returns a new instance, and create returns a new
 * factory.
 */
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	public sealed class SqlCacheHolder_Factory : Factory<SqlCacheHolder>, AlviRel.Common.IServiceProvider<SqlCacheHolder>
	{
		public SqlCacheHolder Get()
		{
			return new SqlCacheHolder();
		}

		public static Factory<SqlCacheHolder> create()
		{
			return new SqlCacheHolder_Factory();
		}
	}
}
