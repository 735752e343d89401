/*
 * Sync interceptor for generic channel calls, sharing the generic channel helper with the async
 * variant but registered under the sync id.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelSyncInterceptor : AMongoDbChannelSyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Sync";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelSync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelInterceptorHelper(className, methodName, invokedObject, paramValues);
        }
    }
}
