/*
 * Status-code interceptor variant whose URI comes from a Path member on the protocol object rather
 * than from the servlet extractor. The base class creates a new Extractor for each report, and
 * every Extractor shares one reflection getter cached in a static field. That getter is built on
 * the first getUri call from whichever object type arrives first.
 */
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using AlviRel.Log;
using System.Reflection;

namespace AlviRel.Agent.Interceptors
{
    // Class for net.HTTPResponseStatusCodeFromPathInterceptor
    internal class HTTPResponseStatusCodeFromPathInterceptor : HTTPResponseStatusCodeInterceptor<HTTPResponseStatusCodeFromPathInterceptor.Extractor>
    {
        public const string Name = "HTTPResponseStatusCodeFromPath";

        public override string getName()
        {
            return Name;
        }

        // Class for net.HTTPResponseStatusCodeFromPathInterceptor.Extractor
        // The other integration points are tailored http servlet
        public class Extractor : URIExtractor
        {
            /// <summary>
            /// Static, so one getter serves all Extractor instances and all later calls.
            /// </summary>
            static DynamicMethodUtils.SafeGetterDelegate<string, object> _getPath;

            public string getUri(ILogger logger, object httpProtocol)
            {
                // The search covers both instance and static members, public and non-public. Once
                // the field is set it is not rebuilt.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getPath, httpProtocol, "Path", false,
                    BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                // The value is read through the cached getter on the given object.
                return _getPath.Call(httpProtocol);
            }
        }
    }
}
