/*
 * Async interceptor for channel updates; its helper reads the namespace from argument 0, the
 * filter expression from argument 3 and the update from argument 4.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelUpdateAsyncInterceptor : AMongoDbChannelAsyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Update Async";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelUpdateAsync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelUpdateInterceptorHelper(className, methodName, invokedObject, paramValues);
        }
    }
}
