using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Adds request data to the httpContext to the transaction when the thread changes
    /// </summary>
    [Obfuscation(Exclude=true,ApplyToMembers=false)]
    internal sealed class HttpContextCurrentThreadInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        /// <summary>
        /// Name of the interceptor. This must match the interceptor type defined in
        /// an entry in the interceptors.xml file.
        /// </summary>
        public const string InterceptorName = "HttpContextCurrentThread";

        /// <summary>
        /// Off unless turned on in configuration, because the setter runs each time a request moves
        /// to another thread.
        /// </summary>
        public override bool DisabledByDefault
        {
            get { return true; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public HttpContextCurrentThreadInstrumentor()
        {
            // This instrumentor only uses the default instance created here.
            Instrumentation = CreateDefaultInstrumentationInstance();
            // Intercepts the setter HttpContext uses when the thread it runs on changes.
            Instrumentation.AddClassAndMethodToInstrument("System.Web.HttpContext", "System.Void set_CurrentThread(System.Threading.Thread)", InterceptorName, -1);

        }
    }
}
