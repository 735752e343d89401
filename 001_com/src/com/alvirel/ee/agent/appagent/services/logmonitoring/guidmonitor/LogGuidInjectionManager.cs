/*
 * Offers transaction lifecycle hooks for log GUID injection. All three virtual methods do nothing
 * here, so a subclass must override them for any behaviour to occur.
 */
using AlviRel.Agent.AgentOperations;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor
{
    public class LogGuidInjectionManager
    {
        public LogGuidInjectionManager()
        {
        }

        public virtual void reset()
        {
            //Intentional no-op
        }

        /// <summary>
        /// The transaction context is ignored, so passing null has no effect here.
        /// </summary>
        public virtual void onStart(ICurrentTransactionContext currentTransactionContext)
        {
            //Intentional no-op
        }

        public virtual void onEnd()
        {
            //Intentional no-op
        }
    }
}
