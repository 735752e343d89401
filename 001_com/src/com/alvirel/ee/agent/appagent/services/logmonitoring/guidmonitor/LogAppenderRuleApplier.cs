/*
 * Provides a log appender rule step whose constructor keeps nothing and whose only action,
 * applyRules, returns without doing anything.
 */
using AlviRel.Agent.AgentOperations;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor
{
    public class LogAppenderRuleApplier
    {
        /// <summary>
        /// The engine argument is neither stored nor used, so passing null has no effect here.
        /// </summary>
        public LogAppenderRuleApplier(com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService bciEngine)
        {
        }

        [JavaNotImplemented]
        public void applyRules()
        {
            //Not impl
        }
    }
}
