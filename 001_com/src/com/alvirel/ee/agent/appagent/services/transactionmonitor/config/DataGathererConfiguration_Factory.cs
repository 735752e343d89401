/*
 * Builds DataGathererConfiguration objects for the dependency-injection graph by resolving the
 * stored POJODataGathererRuleApplier provider inside Get.
 */
using dagger.@internal;
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config
{
	public sealed class DataGathererConfiguration_Factory : Factory<DataGathererConfiguration>, IServiceProvider<DataGathererConfiguration>
	{
		private readonly IServiceProvider<POJODataGathererRuleApplier> pojoDataGathererRuleApplierProvider;

		public DataGathererConfiguration_Factory(IServiceProvider<POJODataGathererRuleApplier> pojoDataGathererRuleApplierProvider)
		{
			this.pojoDataGathererRuleApplierProvider = pojoDataGathererRuleApplierProvider;
		}

		/// <summary>
		/// Returns a new configuration on each call, with empty gatherer maps and a rule applier
		/// from the provider. Configs applied to one instance are not visible through another.
		/// </summary>
		public DataGathererConfiguration Get()
		{
			return new DataGathererConfiguration(pojoDataGathererRuleApplierProvider.Get());
		}

		public static Factory<DataGathererConfiguration> create(IServiceProvider<POJODataGathererRuleApplier> pojoDataGathererRuleApplierProvider)
		{
			return new DataGathererConfiguration_Factory(pojoDataGathererRuleApplierProvider);
		}
	}
}
