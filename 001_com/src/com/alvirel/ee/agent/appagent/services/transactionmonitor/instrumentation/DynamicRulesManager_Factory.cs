/*
 * Provider for DynamicRulesManager: every Get call builds a new, separate instance, and create
 * returns a fresh factory.
 */
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation
{
	public sealed class DynamicRulesManager_Factory : Factory<DynamicRulesManager>, AlviRel.Common.IServiceProvider<DynamicRulesManager>
	{
		public DynamicRulesManager Get()
		{
			return new DynamicRulesManager();
		}

		public static Factory<DynamicRulesManager> create()
		{
			return new DynamicRulesManager_Factory();
		}
	}
}
