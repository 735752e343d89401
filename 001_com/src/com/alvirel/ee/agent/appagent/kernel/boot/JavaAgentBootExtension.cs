/*
 * Exposes boot-time services through one shared instance. The transaction monitor comes from
 * TransactionMonitoringService, and each request for a boot service provider builds a new
 * BootServiceProvider.
 */
namespace com.alvirel.ee.agent.appagent.kernel.boot
{
    using com.alvirel.ee.agent.appagent.services.transactionmonitor;
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

    public class JavaAgentBootExtension : IJavaAgentBootExtension
    {
        private static IJavaAgentBootExtension _instance = new JavaAgentBootExtension();
        public static IJavaAgentBootExtension getInstance()
        {
            return _instance;
        }

        public ITransactionMonitorBase getTransactionMonitor()
        {
            return TransactionMonitoringService.getTransactionMonitor();
        }

        public IBootServiceProvider getBootServiceProvider()
        {
            // This creates a fresh object on each call, so callers that need shared state must
            // keep the provider they receive.
            return new BootServiceProvider();
        }
    }
}
