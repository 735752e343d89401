/*
 * Supplies InfoPointRuleApplier objects through the injection factory interface. The applier takes
 * no dependencies, so Get constructs a new one on each call, and create returns a new factory.
 */
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    public sealed class InfoPointRuleApplier_Factory : Factory<InfoPointRuleApplier>, AlviRel.Common.IServiceProvider<InfoPointRuleApplier>
    {
        public InfoPointRuleApplier_Factory()
        {
        }
        public InfoPointRuleApplier Get()
        {
            return new InfoPointRuleApplier();
        }
        public static Factory<InfoPointRuleApplier> create()
        {
            return new InfoPointRuleApplier_Factory();
        }
    }
}
