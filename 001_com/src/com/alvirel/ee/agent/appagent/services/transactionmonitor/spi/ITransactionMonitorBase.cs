/*
 * Extends the non-boot transaction monitor with access to the error monitor, the BCI engine and
 * the current transaction context. It also adds a dev-mode flag, an Observer-based dev-mode
 * listener registration and the node id.
 */
using com.alvirel.ee.agent.appagent.boot.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
    public interface ITransactionMonitorBase : INonBootTransactionMonitor
    {
        IErrorMonitor getErrorMonitorIntf();

        IBCIEngineService getBciEngine();

        ICurrentTransactionContextBase getCurrentTransactionBase();

        bool isDevMode();

        void registerDevModeListener(Observer observer);
        long getNodeID();
    }

}
