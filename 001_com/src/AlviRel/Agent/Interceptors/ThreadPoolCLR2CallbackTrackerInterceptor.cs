/*
 * A callback interceptor variant whose tracked callback object is the intercepted method's return
 * value.
 */
namespace AlviRel.Agent.Interceptors
{
    internal class ThreadPoolCLR2CallbackTrackerInterceptor : ADotNetForkingThreadCallbackObjInterceptor
    {
        protected override object getCallBackToTrack(MethodExecutionEnv env)
        {
            return env.Returnvalue;
        }

        private const string _name = "Forking Thread Pool CLR2 Callback Object Tracker";
        public static string Name => _name;
        public override string InterceptorName => _name;
    }
}
