using com.alvirel.ee.agent.appagent.kernel.spi.data;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{


    /// <summary>
    /// Async instrumentation always uses the fork strategy. Configuring and registering listeners
    /// have no effect, so a listener is never told to switch.
    /// </summary>
    public class AsyncInstrumentationStrategy
    {
        [JavaNotImplemented]
        public void configure(IServiceConfig config)
        {
        }

        [JavaNotImplemented]
        public void registerListener(Listener l)
        {
        }

        // Note: this is just to keep correct code flow.  This will always ready to use the fork bci as the primary strategy
        public bool shouldUseConstructorInstrumentationForAsync()
        {
            return false;
        }

        public interface Listener
        {
            void switchInstrumentationStrategy(bool isConstructorStrategy);
        }
    }
}
