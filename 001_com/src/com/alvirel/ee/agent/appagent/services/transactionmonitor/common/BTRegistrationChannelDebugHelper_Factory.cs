/*
 * Supplies BTRegistrationChannelDebugHelper to the injection graph without dependencies. The
 * factory is stateless, and each Get call constructs a new helper with the parameterless
 * constructor.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class BTRegistrationChannelDebugHelper_Factory : dagger.@internal.Factory<BTRegistrationChannelDebugHelper>, AlviRel.Common.IServiceProvider<BTRegistrationChannelDebugHelper>
    {
        public BTRegistrationChannelDebugHelper_Factory()
        {
        }

        public BTRegistrationChannelDebugHelper Get()
        {
            return new BTRegistrationChannelDebugHelper();
        }

        public static dagger.@internal.Factory<BTRegistrationChannelDebugHelper> create()
        {
            return new BTRegistrationChannelDebugHelper_Factory();
        }
    }
}
