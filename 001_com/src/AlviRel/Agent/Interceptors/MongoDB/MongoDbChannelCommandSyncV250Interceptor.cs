using com.alvirel.ee.agent.appagent.kernel.bootimpl;

namespace AlviRel.Agent.Interceptors.MongoDB
{
    /// <summary>
    /// Sync variant for the v2.5.0 signature with the namespace and command at arguments 2 and 3.
    /// Its id is the same as the older sync variant; its name is the one the instrumentation assigns to that signature.
    /// </summary>
    class MongoDbChannelCommandSyncV250Interceptor : AMongoDbChannelSyncInterceptor
    {
        public override string getName()
        {
            return "MongoDB Channel Command Sync v2.5.0";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MongoChannelCommandSync);
        }

        protected override AMongoDbChannelInterceptorHelper CreateInterceptorHelper(string className, string methodName, object invokedObject,
            object[] paramValues)
        {
            return new MongoDbChannelCommandInterceptorHelper(2, 3, className, methodName, invokedObject, paramValues);
        }
    }
}
