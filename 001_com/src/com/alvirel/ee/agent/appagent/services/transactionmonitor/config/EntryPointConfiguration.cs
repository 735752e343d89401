/*
 * Wraps one TransactionMatchPointConfig as an entry-point configuration. It is built either
 * directly or through a builder, whose build passes along whatever config was last set.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config
{
	public class EntryPointConfiguration : IEntryPointConfiguration
	{
		private TransactionMatchPointConfig config;

		public class EntryPointConfigurationBuilder
		{
			private TransactionMatchPointConfig config;

			/// <summary>
			/// Returns the builder itself so calls can be chained. Calling build without this
			/// method gives a null config.
			/// </summary>
			public virtual EntryPointConfigurationBuilder withConfig(TransactionMatchPointConfig config)
			{
				this.config = config;
				return this;
			}

			public virtual EntryPointConfiguration build()
			{
				return new EntryPointConfiguration(this.config);
			}
		}

		/// <summary>
		/// Always returns null, because the default of a nullable enum is null, so callers get no
		/// type from this class.
		/// </summary>
		public virtual EntryPointConfigurationType? getType()
		{
		    return default(EntryPointConfigurationType?);
		}

		public virtual TransactionMatchPointConfig getTransactionMatchPointConfig()
		{
			return this.config;
		}

		public static EntryPointConfiguration.EntryPointConfigurationBuilder builder()
		{
			return new EntryPointConfiguration.EntryPointConfigurationBuilder();
		}

		public EntryPointConfiguration(TransactionMatchPointConfig config)
		{
			this.config = config;
		}
	}
}
