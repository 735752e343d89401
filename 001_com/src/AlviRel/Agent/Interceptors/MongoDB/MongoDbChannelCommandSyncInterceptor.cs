/*
 * Sync interceptor for channel commands; each call gets a command helper that reads the namespace
 * from argument 0 and the command from argument 1, while the v2.5.0 sync variant uses the same id
 * with arguments 2 and 3.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    class MongoDbChannelCommandSyncInterceptor : AMongoDbChannelSyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Command Sync";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelCommandSync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelCommandInterceptorHelper(0, 1, className, methodName, invokedObject, paramValues);
        }
    }
}
