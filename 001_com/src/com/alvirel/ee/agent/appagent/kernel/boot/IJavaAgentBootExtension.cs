/*
 * Declares accessors for the ITransactionMonitorBase and the IBootServiceProvider.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.kernel.boot
{
    public interface IJavaAgentBootExtension
    {
        ITransactionMonitorBase getTransactionMonitor();

        IBootServiceProvider getBootServiceProvider();
    }
}
