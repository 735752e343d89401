/*
 * Sync interceptor for channel inserts, sharing the insert helper with the async variant but
 * registered under the sync insert id.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelInsertSyncInterceptor : AMongoDbChannelSyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Insert Sync";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelInsertSync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelInsertInterceptorHelper(className, methodName, invokedObject, paramValues);
        }
    }
}
