/*
 * Builds BatchSqlQueryDetailStringUtil instances for dependency injection. The factory holds a
 * JDBCConfiguration provider, and each Get asks it for a configuration and passes that to a fresh
 * instance, so nothing is cached here.
 */
using AlviRel.Common;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public sealed class BatchSqlQueryDetailStringUtil_Factory : Factory<BatchSqlQueryDetailStringUtil>, IServiceProvider<BatchSqlQueryDetailStringUtil>
	{
		private readonly IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider;

		public BatchSqlQueryDetailStringUtil_Factory(IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider)
		{
			this.jdbcConfigurationProvider = jdbcConfigurationProvider;
		}

		public BatchSqlQueryDetailStringUtil Get()
		{
			return new BatchSqlQueryDetailStringUtil(jdbcConfigurationProvider.Get());
		}

		/// <summary>
		/// Static entry point that does the same as the constructor but returns the Factory
		/// interface type.
		/// </summary>
		public static Factory<BatchSqlQueryDetailStringUtil> create(IServiceProvider<JDBCConfiguration> jdbcConfigurationProvider)
		{
			return new BatchSqlQueryDetailStringUtil_Factory(jdbcConfigurationProvider);
		}
	}
}
