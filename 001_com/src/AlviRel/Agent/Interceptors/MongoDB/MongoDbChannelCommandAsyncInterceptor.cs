/*
 * Async interceptor for channel commands; its helper reads the database namespace from argument 0
 * and the BSON command from argument 1.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelCommandAsyncInterceptor : AMongoDbChannelAsyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Command Async";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelCommandAsync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            // Indexes 0 and 1; the v2.5.0 async variant shares this id but passes 2 and 3.
            return new MongoDbChannelCommandInterceptorHelper(0, 1, className, methodName, invokedObject, paramValues);
        }
    }
}
