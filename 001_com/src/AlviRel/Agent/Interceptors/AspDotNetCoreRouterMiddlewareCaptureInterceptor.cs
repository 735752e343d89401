/*
 * Captures the router middleware instance for the MVC naming initializer: MethodBegin hands it the
 * intercepted object, and MethodEnd flags initialization as ready once the method returns.
 */
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors
{
    internal class AspDotNetCoreRouterMiddlewareCaptureInterceptor : IInterceptor
    {
        public const string Name = "ASP.NET Core RouterMiddleware Capture";
        public static readonly RuntimeType InterceptedClass =
            new RuntimeType("Microsoft.AspNetCore.Builder.RouterMiddleware");

        private IAspDotNetCoreMvcNamingInitializer _mvcNamingInitializer;

        public string getName()
        {
            return Name;
        }

        public AspDotNetCoreRouterMiddlewareCaptureInterceptor(IAspDotNetCoreMvcNamingInitializer mvcNamingInitializer)
        {
            _mvcNamingInitializer = mvcNamingInitializer;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            _mvcNamingInitializer.SetRouterMiddleware(env.This);
            // No per-call state is needed, since MethodEnd ignores its state argument.
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Set at the end of every call, so the flag stays true once any call has finished.
            _mvcNamingInitializer.InitializationReady = true;
        }
    }
}
