/*
 * Kernel entry point that exposes the install and log directories, the lifecycle and config
 * managers, an instrumentation handle, and a start call.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IKernel
    {
        string getInstallDir();

        string getLogsDir();

        ILifeCycleManager getLifeCycleManager();

        IConfigManager getConfigManager();

        void start();
        Instrumentation getInstrumentation();
    }
}
