/*
 * Captures the path-base middleware instance for the MVC naming initializer: MethodBegin hands it
 * the intercepted object, and MethodEnd marks initialization as ready when the method returns.
 */
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors
{
    internal class AspDotNetCoreUsePathBaseMiddlewareCaptureInterceptor : IInterceptor
    {
        public const string Name = "ASP.NET Core UsePathBaseMiddleware Capture";
        public static readonly RuntimeType
            InterceptedClass = new RuntimeType("Microsoft.AspNetCore.Builder.Extensions.UsePathBaseMiddleware");

        private IAspDotNetCoreMvcNamingInitializer _mvcNamingInitializer;

        public string getName()
        {
            return Name;
        }

        public AspDotNetCoreUsePathBaseMiddlewareCaptureInterceptor(
            IAspDotNetCoreMvcNamingInitializer mvcNamingInitializer)
        {
            _mvcNamingInitializer = mvcNamingInitializer;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            _mvcNamingInitializer.SetUsePathBaseMiddleware(env.This);
            // Returns null because MethodEnd needs no per-call state and ignores it.
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Set at the end of every call, so the flag stays true once any call has finished.
            _mvcNamingInitializer.InitializationReady = true;
        }
    }
}
