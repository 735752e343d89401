/*
 * Registers ExecuteAsync on the ASP.NET Web API ApiController under a single interceptor name,
 * passing the name directly to MethodMatch instead of building a MethodTransformation.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class WebApiInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "ASP.NET ApiController ExecuteAsync";

        public WebApiInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            //http://referencesource.microsoft.com/#System.Web.Http/Http/Controllers/ApiController.cs
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemWebHttpApiController,
                new Conf.MethodMatch(WellKnownMethodSignatures.System_Web_Http_ApiController_ExecuteAsync, InterceptorName));
        }
    }
}
