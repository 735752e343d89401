/*
 * Declares which HTTP response methods get intercepted to capture the status code and the redirect
 * location. The base class only holds the three interceptor names and creates a default
 * Instrumentation. Each subclass then registers class and method matches on that instance in its
 * constructor, so the base constructor has to run first. The NetFx variant covers System.Web,
 * HttpListener and the ASP.NET Core server types, while the NetCore variant covers only the
 * ASP.NET Core ones. Their marker interfaces let InstrumentorManager give each variant to the
 * matching runtime.
 */
using AlviRel.Agent.Conf;
using System.Reflection.Emit;

namespace AlviRel.Agent.Instrumentors
{
    /**
     * Instruments methods relevant for HTTP response status and redirect location
     */
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    class HTTPResponseInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Interceptor for the status setters on the Kestrel Frame and FeatureContext types in both
        /// subclasses.
        /// </summary>
        public const string ResponseStatusCodeFromResponseInterceptorName = "HTTPResponseStatusCodeFromResponse";
        /// <summary>
        /// Interceptor for the status setters on Kestrel HttpProtocol and IISHttpContext, kept
        /// apart from the one above so those two hosts reach a separately named interceptor.
        /// </summary>
        public const string ResponseStatusCodeFromPathInterceptorName = "HTTPResponseStatusCodeFromPath";
        /// <summary>
        /// Receives both set_RedirectLocation(string) setters and the Redirect(string,bool) method
        /// of DefaultHttpResponse.
        /// </summary>
        public const string RedirectLocationInterceptorName = "HTTPResponseRedirectLocation";
        /// <summary>
        /// Only subclasses and this assembly can create it, and the subclass constructors call it
        /// explicitly through base() before adding their matches.
        /// </summary>
        protected internal HTTPResponseInstrumentor()
        {
            // The subclass constructors call AddClassToInstrument on this instance, so it has to
            // exist before they run.
            Instrumentation = CreateDefaultInstrumentationInstance();
        }
    }

    /*
     * Instruments methods relevant for http response status and redirect location on windows
     */
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NetFxHTTPResponseInstrumentor : HTTPResponseInstrumentor, INetFxInstrumentor
    {
        public NetFxHTTPResponseInstrumentor()
            : base()
        {
            // One AddClassToInstrument call can carry several matches; here the status setter and
            // the redirect setter of the same class share one registration.
            Instrumentation.AddClassToInstrument("System.Web.HttpResponse",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0),
                new MethodMatch("System.Void set_RedirectLocation(System.String)", RedirectLocationInterceptorName, 0));

            Instrumentation.AddClassToInstrument("System.Net.HttpListenerResponse",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0),
                new MethodMatch("System.Void set_RedirectLocation(System.String)", RedirectLocationInterceptorName, 0));

            // Frame appears under two namespaces, and both are registered, each with the status
            // setter only.
            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.Kestrel.Internal.Http.Frame",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.Kestrel.Core.Internal.Http.Frame",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0));

            // The method string names an explicit interface implementation, so the full
            // IHttpResponseFeature name comes before set_StatusCode, as C# names such members.
            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.WebListener.FeatureContext",
                new MethodMatch("System.Void Microsoft.AspNetCore.Http.Features.IHttpResponseFeature.set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.HttpSys.FeatureContext",
                new MethodMatch("System.Void Microsoft.AspNetCore.Http.Features.IHttpResponseFeature.set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0));

            // These two hosts use the path-based status interceptor rather than the response-based
            // one.
            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.Kestrel.Core.Internal.Http.HttpProtocol",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromPathInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.IIS.Core.IISHttpContext",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromPathInterceptorName, 0));

            // Redirect(string,bool) is matched on DefaultHttpResponse under two namespaces and
            // sent to the redirect interceptor, alongside the redirect setters above.
            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Http.Internal.DefaultHttpResponse",
                new MethodMatch("System.Void Redirect(System.String,System.Boolean)", RedirectLocationInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Http.DefaultHttpResponse",
                new MethodMatch("System.Void Redirect(System.String,System.Boolean)", RedirectLocationInterceptorName, 0));
        }
    }

    /// <summary>
    /// Has the same eight ASP.NET Core registrations as the NetFx variant, without System.Web and
    /// HttpListener. An edit to one of these shared entries usually needs the matching edit in the
    /// other class.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class NetCoreHTTPResponseInstrumentor : HTTPResponseInstrumentor, INetCoreInstrumentor
    {
        public NetCoreHTTPResponseInstrumentor()
            : base()
        {
            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.Kestrel.Internal.Http.Frame",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.Kestrel.Core.Internal.Http.Frame",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.WebListener.FeatureContext",
                new MethodMatch("System.Void Microsoft.AspNetCore.Http.Features.IHttpResponseFeature.set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.HttpSys.FeatureContext",
                new MethodMatch("System.Void Microsoft.AspNetCore.Http.Features.IHttpResponseFeature.set_StatusCode(System.Int32)", ResponseStatusCodeFromResponseInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.Kestrel.Core.Internal.Http.HttpProtocol",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromPathInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Server.IIS.Core.IISHttpContext",
                new MethodMatch("System.Void set_StatusCode(System.Int32)", ResponseStatusCodeFromPathInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Http.Internal.DefaultHttpResponse",
                new MethodMatch("System.Void Redirect(System.String,System.Boolean)", RedirectLocationInterceptorName, 0));

            Instrumentation.AddClassToInstrument("Microsoft.AspNetCore.Http.DefaultHttpResponse",
                new MethodMatch("System.Void Redirect(System.String,System.Boolean)", RedirectLocationInterceptorName, 0));
        }
    }
}
