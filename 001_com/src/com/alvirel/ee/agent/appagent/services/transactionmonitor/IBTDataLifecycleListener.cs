/*
 * Callback pair for transaction monitor hot disable and hot enable.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    public interface IBTDataLifecycleListener
    {
        void onTransactionMonitorHotDisable();

        void onTransactionMonitorHotEnable();
    }
}
