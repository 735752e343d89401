/*
 * Callback for a transient BT session. It receives a TransactionMatchPointConfig when the config
 * changes and is called with no arguments when the session ends.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations
{
    public interface ITransientBTSessionListener
    {
        void onTransientBTConfigChange(TransactionMatchPointConfig config);
        void onTransientBTSessionEnd();
    }
}
