/*
 * Async interceptor for generic channel calls: it reports its name and registry id and, for each
 * intercepted call, builds a MongoDbChannelInterceptorHelper, which takes the collection namespace
 * from argument 0 and the request from argument 1.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelAsyncInterceptor : AMongoDbChannelAsyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Async";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelAsync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelInterceptorHelper(className, methodName, invokedObject, paramValues);
        }
    }
}
