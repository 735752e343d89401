/*
 * Async interceptor for channel inserts; its helper takes the namespace from argument 0, uses the
 * method name as query type and reads the inserted batch from argument 4.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelInsertAsyncInterceptor : AMongoDbChannelAsyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Insert Async";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelInsertAsync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelInsertInterceptorHelper(className, methodName, invokedObject, paramValues);
        }
    }
}
