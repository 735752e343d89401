/*
 * Builds an instrumentation setup that targets the asynchronous Begin/End request methods of two
 * ASP.NET handler classes. The constructor creates a default instrumentation instance, defines one
 * set of method signatures and registers that same set for both classes.
 */
#region

using System.Reflection;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Logging;

#endregion

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AspDotNetWebApiInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public AspDotNetWebApiInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // Each Begin and End signature appears twice, once as a plain method name and once
            // qualified with System.Web.IHttpAsyncHandler, so both ordinary and explicit interface
            // implementations match.
            MethodMatch[] methods = {
                // ReSharper disable once IdentifierTypo
                new MethodMatch("System.IAsyncResult " +
                                "BeginProcessRequest(System.Web.HttpContext,System.AsyncCallback,System.Object)",
                                "ASP.NET IHttpAsyncHandler Begin"),
                // ReSharper disable once IdentifierTypo
                new MethodMatch("System.IAsyncResult " +
                                "System.Web.IHttpAsyncHandler" +
                                ".BeginProcessRequest(System.Web.HttpContext,System.AsyncCallback,System.Object)",
                                "ASP.NET IHttpAsyncHandler Begin"),
                // ReSharper disable once IdentifierTypo
                new MethodMatch("System.Void EndProcessRequest(System.IAsyncResult)",
                                "ASP.NET IHttpAsyncHandler End"),
                // ReSharper disable once IdentifierTypo
                new MethodMatch("System.Void System.Web.IHttpAsyncHandler.EndProcessRequest(System.IAsyncResult)",
                                "ASP.NET IHttpAsyncHandler End")
            };
            // Both classes share the one methods array, so changing an entry affects both
            // registrations.
            Instrumentation.AddClassToInstrument("System.Web.Http.WebHost.HttpControllerHandler", methods);
            Instrumentation.AddClassToInstrument("System.Web.HttpTaskAsyncHandler", methods);
        }
    }
}
