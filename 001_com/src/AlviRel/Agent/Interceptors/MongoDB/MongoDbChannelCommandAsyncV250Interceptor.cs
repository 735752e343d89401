/*
 * Async interceptor for the v2.5.0 channel command signature, where the database namespace and the
 * command sit at arguments 2 and 3.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelCommandAsyncV250Interceptor : AMongoDbChannelAsyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Command Async v2.5.0";
        }

        public override int getInterceptorId()
        {
            // Same registry id as the older async command interceptor; only the argument indexes
            // differ.
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelCommandAsync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelCommandInterceptorHelper(2, 3, className, methodName, invokedObject, paramValues);
        }
    }
}
