/*
 * Every member, the constructor included, has an empty body, so binding interceptors and applying
 * rules through it changes nothing.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb
{
    public class MongoDBRuleApplier
    {
        public MongoDBRuleApplier(IBCIEngineService bciEngineService)
        {
        }

        public virtual void bindInterceptors()
        {
        }

        public virtual void applyRules()
        {
        }
    }
}
