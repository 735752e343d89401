/*
 * Listens for transaction-monitor hot disable and enable as an IBTDataLifecycleListener and
 * accepts reports of unhealthy interceptors by transformation id. The constructor takes the BCI
 * engine and scheduler manager but keeps neither, and every method body is empty, so calls return
 * at once with no effect.
 */
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.configuration.spi;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
    public class InterceptorHealthMediator : IBTDataLifecycleListener
    {
        [JavaNotImplemented]
        public InterceptorHealthMediator(IBCIEngineService bciEngine, IAgentSchedulerManager schedulerManager) { }

        [JavaNotImplemented]
        public void recordUnhealthyInterceptor(int transformationId)
        {

        }

        [JavaNotImplemented]
        public void onTransactionMonitorHotDisable()
        {

        }

        [JavaNotImplemented]
        public void onTransactionMonitorHotEnable()
        {

        }
    }
}
