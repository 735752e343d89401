/*
 * Supplies AsyncInstrumentationStrategy to the injection graph without dependencies. The factory
 * is stateless: every Get call constructs a new AsyncInstrumentationStrategy, and create only
 * wraps a new factory behind the dagger Factory type.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class AsyncInstrumentationStrategy_Factory : dagger.@internal.Factory<AsyncInstrumentationStrategy>, AlviRel.Common.IServiceProvider<AsyncInstrumentationStrategy>
    {
        public AsyncInstrumentationStrategy_Factory()
        {
        }

        public AsyncInstrumentationStrategy Get()
        {
            return new AsyncInstrumentationStrategy();
        }

        public static dagger.@internal.Factory<AsyncInstrumentationStrategy> create()
        {
            return new AsyncInstrumentationStrategy_Factory();
        }
    }
}
