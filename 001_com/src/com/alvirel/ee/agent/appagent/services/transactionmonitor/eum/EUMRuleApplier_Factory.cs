/*
 * Factory that builds a new EUMRuleApplier on each Get call and serves it both as a dagger factory
 * and as a service provider.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    public sealed class EUMRuleApplier_Factory : dagger.@internal.Factory<EUMRuleApplier>, AlviRel.Common.IServiceProvider<EUMRuleApplier>
    {
        public EUMRuleApplier Get()
        {
            return new EUMRuleApplier();
        }

        public static dagger.@internal.Factory<EUMRuleApplier> create()
        {
            return new EUMRuleApplier_Factory();
        }
    }
}
