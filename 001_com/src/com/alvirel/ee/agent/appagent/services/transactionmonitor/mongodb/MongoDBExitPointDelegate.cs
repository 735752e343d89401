/*
 * Plugs MongoDB into the generic exit point framework by naming the exit type Mongo DB and naming
 * MongoDBExitCall as its exit call class. At start it builds a MongoDBRuleApplier on the bciEngine
 * it is given. init does nothing, so all setup happens in start.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic;
using System;

using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb
{
    public class MongoDBExitPointDelegate : AGenericExitPointDelegate
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.mongo.MongoExitPointDelegate");
        private const string NAME = "MongoExitPointDelegate";
        private MongoDBRuleApplier ruleApplier;

        protected internal virtual ServiceComponent getServiceComponent()
        {
            // Returns the injector held by LifeCycleManager rather than one stored in this object.
            return LifeCycleManager.getInjector();
        }

        public override void init(IServiceConfig serviceConfig, IConfigManager configManager)
        {
        }

        public override string getGenericExitPointType()
        {
            return "Mongo DB";
        }

        public override Type getGenericExitCall()
        {
            return typeof(MongoDBExitCall);
        }

        public override void start(IBCIEngineService bciEngine, ITransactionSnapshotServiceBase snapshotService, bool isConstructorMode)
        {
            logger.Info("Applying MongoDB rules");
            // A new applier replaces any earlier one on each start. Interceptors are bound before
            // rules are applied, and the snapshot service and the constructor mode flag are not
            // used here.
            ruleApplier = new MongoDBRuleApplier(bciEngine);
            ruleApplier.bindInterceptors();
            ruleApplier.applyRules();
        }

        protected internal override string getName()
        {
            return NAME;
        }
    }
}
