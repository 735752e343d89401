/*
 * Reads the URL and headers of an outgoing request through reflection, taking the request object
 * from the first element of an intercepted call's argument array and reading its "RequestUri" and
 * "Headers" members by name. An instance keeps the argument array it was built with.
 * getRuntimeValue turns that array into a URI and passes it to the inherited overload that takes a
 * URI. ReplaceHeader removes the named header, logging and ignoring any failure, then
 * AddHeaderToHeaders either adds the new pair or removes the name when the sanitizer check fails.
 */
using AlviRel.Agent.Services.TransactionMonitor;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util.reflect;
using System;
using System.Linq.Expressions;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Web;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    // ReSharper disable once InconsistentNaming
    internal sealed class HttpClientAsyncResolver : HTTPRequestResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HttpClientAsyncResolver");
        /// <summary>
        /// Parameter signatures used for the reflective lookups: Remove(string) here, and
        /// Add(string, string) below.
        /// </summary>
        private static readonly Type[] typesOfRemoveParameters = new Type[] { typeof(string) };
        /// <summary>
        /// Argument array of the intercepted call; element 0 is read as the request message.
        /// </summary>
        private readonly object[] _paramValues;
        private static readonly Type[] typesOfAddParameters = new Type[] { typeof(string), typeof(string) };

        public HttpClientAsyncResolver(object[] paramValues)
        {
            _paramValues = paramValues;
        }

        /// <summary>
        /// Returns null for a null or empty array; otherwise returns element 0 as it is, with no
        /// type check.
        /// </summary>
        private static object GetHttpRequestMessage(object[] paramValues)
        {
            if (paramValues == null || paramValues.Length < 1)
            {
                return null;
            }
            var request = paramValues[0];
            return request;
        }

        /// <summary>
        /// Only paramValues is used; invokedObject plays no part in the result.
        /// </summary>
        public override Uri GetURI(object invokedObject, object[] paramValues)
        {
            var request = GetHttpRequestMessage(paramValues);
            if (request == null)
                return null;
            // The "as" cast yields null when the member's value is not a Uri.
            return ReflectionUtility.invokeSimplePropertyOrFieldGetter(request, "RequestUri", false) as Uri;
        }


        public override string getRuntimeValue(com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall,
            object invokedObject)
        {
            // Uses the array stored at construction, not anything passed in, so the URI always
            // comes from this instance's own call.
            var uri = GetURI(invokedObject, _paramValues);
            var runtimeValue = getRuntimeValue(bio, exitCall, uri);
            return runtimeValue;
        }

        private static System.Object GetHeaders(object[] paramValues)
        {
            var requestMessage = GetHttpRequestMessage(paramValues);
            if (requestMessage == null)
            {
                return null;
            }

            var headers = ReflectionUtility.invokeSimplePropertyOrFieldGetter(requestMessage, "Headers", false);
            return headers;
        }

        public void ReplaceHeader(string name, string value)
        {
            ReplaceHeader(_paramValues, name, value);
        }

        /// <summary>
        /// Null or empty values are skipped, so no empty header is ever added.
        /// </summary>
        private static void AddHeaderToHeaders(object headers, string headerName, string headerValue)
        {
            if (string.IsNullOrEmpty(headerValue))
            {
                return;
            }

            var addArguments = new object[2];
            addArguments[0] = headerName;
            addArguments[1] = headerValue;

            // If the sanitizer rejects the pair, the name is removed instead, so no value for it
            // is left on the request.
            if (HttpHeaderSanitizer.IsHeaderValueSafeToAdd(headerName, headerValue))
            {
                ReflectionUtility.invokeMethod(headers, "Add", typesOfAddParameters, addArguments);
            }
            else
            {
                ReflectionUtility.invokeSimpleMethodGetter(headers, "Remove", typesOfRemoveParameters, new object[] { headerName });
            }
        }

        public static void ReplaceHeader(object[] paramValues, string headerName, string headerValue)
        {
            // An empty or null value returns before anything is touched, so any existing header
            // keeps its value; for example, ReplaceHeader(args, "X", "") leaves "X" as it was.
            if (string.IsNullOrEmpty(headerValue))
            {
                return;
            }

            Log.Trace($"Replacing header {headerName} = {headerValue}");
            var headers = GetHeaders(paramValues);
            if (headers == null)
            {
                return;
            }

            var args = new object[1];
            args[0] = headerName;
            try
            {
                // On System.Net.Http headers, Add appends to the values already there, so removing
                // first turns the later add into a replacement.
                ReflectionUtility.invokeSimpleMethodGetter(headers, "Remove", typesOfRemoveParameters, args);
            }
            catch (Exception exception)
            {
                // The failure is only logged at debug level so that the add below still runs.
                Log.Debug(exception, $"ReplaceHeader exception removing {headerName}");
            }

            AddHeaderToHeaders(headers, headerName, headerValue);
        }
    }
}
