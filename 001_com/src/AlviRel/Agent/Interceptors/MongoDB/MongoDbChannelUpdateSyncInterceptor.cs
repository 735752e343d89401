/*
 * Sync interceptor for channel updates, sharing the update helper with the async variant but
 * registered under the sync update id.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelUpdateSyncInterceptor : AMongoDbChannelSyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Update Sync";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelUpdateSync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelUpdateInterceptorHelper(className, methodName, invokedObject, paramValues);
        }
    }
}
