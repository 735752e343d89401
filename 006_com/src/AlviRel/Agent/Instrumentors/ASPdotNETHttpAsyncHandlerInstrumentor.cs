using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Instruments the IHttpAsyncHandler interface. It also instruments Page, which is an IHttpHandler
    /// and as such it ends up as an IHttpAsyncHandler.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class ASPdotNETHttpAsyncHandlerInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        /// <summary>
        /// Constant for the BeginProcessRequest, which kicks-off an async process.
        /// </summary>
        public const string AsyncBeginInterceptorName = "ASP.NET IHttpAsyncHandler Begin";

        /// <summary>
        /// Constant for the EndProcessRequest, which is called by microsoft when all processing is complete.
        /// </summary>
        public const string AsyncEndInterceptorName = "ASP.NET IHttpAsyncHandler End";

        /// <summary>
        /// Constructor.
        /// </summary>
        public ASPdotNETHttpAsyncHandlerInstrumentor()
        {
            //Need to set this instance to the instance we will return when the Instrumentation
            //property is accessed.
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Both the public method and the explicit interface implementation are listed, because
            // a handler may implement IHttpAsyncHandler either way and only the matching signature
            // gets intercepted.
            MethodMatch[] methodMatch =
            {
                new MethodMatch("System.IAsyncResult BeginProcessRequest(System.Web.HttpContext,System.AsyncCallback,System.Object)", AsyncBeginInterceptorName,-1),
                new MethodMatch("System.IAsyncResult System.Web.IHttpAsyncHandler.BeginProcessRequest(System.Web.HttpContext,System.AsyncCallback,System.Object)", AsyncBeginInterceptorName,-1),
                new MethodMatch("System.Void EndProcessRequest(System.IAsyncResult)", AsyncEndInterceptorName,-1),
                new MethodMatch("System.Void System.Web.IHttpAsyncHandler.EndProcessRequest(System.IAsyncResult)", AsyncEndInterceptorName, -1),
            };

            // Ignore all classes that belong to the system namespace
            Instrumentation.AddClassToIgnore("System.", StringMatchType.StartsWith);
            // Any type outside the System namespace that implements IHttpAsyncHandler, found by
            // searching the whole hierarchy, is matched; framework types are skipped by the ignore
            // rule above.
            Instrumentation.AddClassToInstrument("System.Web.IHttpAsyncHandler", ClassMatchType.ImplementsInterfaceSearchAll, methodMatch);
            // Page subclasses are matched as well, so page requests get the same Begin and End
            // interception as other async handlers.
            Instrumentation.AddClassToInstrument("System.Web.UI.Page", ClassMatchType.IsSubClass, methodMatch);
        }
    }
}
