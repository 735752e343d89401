/*
 * Supplies AnalyticsConfigState to the injection graph. It needs no dependencies and holds no
 * state, so each Get call runs the parameterless constructor and returns a new object.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class AnalyticsConfigState_Factory : dagger.@internal.Factory<AnalyticsConfigState>, AlviRel.Common.IServiceProvider<AnalyticsConfigState>
    {
        public AnalyticsConfigState_Factory()
        {
        }

        public AnalyticsConfigState Get()
        {
            return new AnalyticsConfigState();
        }

        public static dagger.@internal.Factory<AnalyticsConfigState> create()
        {
            return new AnalyticsConfigState_Factory();
        }
    }
}
