/*
 * Supplies BTContextFactory to the injection graph with no dependencies. Each Get call returns a
 * new BTContextFactory, and the factory itself holds nothing.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class BTContextFactory_Factory : dagger.@internal.Factory<BTContextFactory>, AlviRel.Common.IServiceProvider<BTContextFactory>
    {
        public BTContextFactory_Factory()
        {
        }

        public BTContextFactory Get()
        {
            return new BTContextFactory();
        }

        public static dagger.@internal.Factory<BTContextFactory> create()
        {
            return new BTContextFactory_Factory();
        }
    }
}
