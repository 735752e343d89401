/*
 * A callback interceptor variant whose tracked callback object is the second argument of the
 * intercepted method.
 */
namespace AlviRel.Agent.Interceptors
{
    internal class ThreadPoolCLR4CallbackTrackerInterceptor : ADotNetForkingThreadCallbackObjInterceptor
    {
        protected override object getCallBackToTrack(MethodExecutionEnv env)
        {
            return env.ParameterValues[1];
        }

        private const string _name = "Forking Thread Pool CLR4 Callback Object Tracker";
        public static string Name => _name;
        public override string InterceptorName => _name;
    }
}
