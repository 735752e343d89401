
/*
 * On entry to a call that sets a redirect location, passes the target URL from the first parameter
 * to a URI naming scheme, which checks it against error pages. No state is returned and exit does
 * nothing.
 */
namespace AlviRel.Agent.Interceptors
{
    // Class for net.HTTPResponseRedirectLocationInterceptor
    internal class HTTPResponseRedirectLocationInterceptor : IInterceptor
    {
        public const string Name = "HTTPResponseRedirectLocation";
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.HTTPResponseRedirectLocationInterceptor");
        /// <summary>
        /// Shared by all instances of this class and created on the first MethodBegin.
        /// </summary>
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming.URINamingScheme uriNamingScheme;

        public string getName()
        {
            return Name;
        }

        public string getDescription()
        {
            return "HTTPResponseRedirectLocation Interceptor";
        }

        public string InterceptorName => Name;
        public object MethodBegin(MethodExecutionEnv env)
        {
            // The cast throws if the first parameter is not a string, while a null value passes
            // through unchanged.
            var url = (string)env.ParameterValues[0];
            if (uriNamingScheme == null)
                uriNamingScheme = new com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming.URINamingScheme();
            uriNamingScheme.checkIfUriMatchErrorPage(url);
            // Null state, which MethodEnd ignores.
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
        }
    }
}
