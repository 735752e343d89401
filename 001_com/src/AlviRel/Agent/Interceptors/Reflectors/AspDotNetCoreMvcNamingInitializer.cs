/*
 * Builds an AspDotNetCoreMvcNamingReflector from the collected router and path-base middleware and
 * hands each request context to it for naming.
 */
namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class AspDotNetCoreMvcNamingInitializer : AAspDotNetCoreMvcNamingInitializer
    {
        private IAspDotNetCoreMvcNamingReflector _mvcNamingReflector;

        protected override void CreateReflector()
        {
            _mvcNamingReflector = new AspDotNetCoreMvcNamingReflector(RouterMiddleware, UsePathBaseMiddleware);
        }

        public override string GetMvcBtName(object httpContext)
        {
            if (!Initialized && CanAttemptInitialization)
            {
                Log.Warn("MVC naming has not been initialized. Cannot determinte MVC business transaction naming.");
            }

            // The reflector is null until CreateReflector has run, so this returns null before
            // initialization succeeds.
            return _mvcNamingReflector?.GetBtName(httpContext);
        }
    }
}
