/*
 * Resolves HTTP exit calls made with a request message passed as the first call argument rather
 * than as the invoked object. The constructor wraps that argument once through a reflection-based
 * activator. Both GetURI overloads and getRuntimeValue read its RequestUri, so the base HTTP logic
 * works on the message's address. ReplaceHeader updates the message's headers in place.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Common;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using AlviRel.Agent.Interceptors.Http;
using AgentBackendIdentityOption = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper.AgentBackendIdentityOption;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal sealed class HttpRequestMessageResolver : HTTPRequestResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HttpRequestMessageResolver");
        private readonly IHttpRequestMessage _requestMessage;

        public HttpRequestMessageResolver(object[] paramValues)
        {
            // With no arguments the message is null, and then every URI read returns null.
            _requestMessage = GetHttpRequestMessage(paramValues);
        }

        private static readonly ReflectorActivator<object, IHttpRequestMessage> RequestMessageActivator = new ReflectorActivator<object, IHttpRequestMessage>();

        private static IHttpRequestMessage GetHttpRequestMessage(object[] paramValues)
        {
            if (paramValues == null || paramValues.Length < 1)
                return null;

            return RequestMessageActivator.New(paramValues[0]).Wrapper;
        }

        public Uri GetURI()
        {
            return _requestMessage?.RequestUri;
        }

        public override Uri GetURI(object invokedObject, object[] paramValues)
        {
            return GetURI();
        }

        public override string getRuntimeValue(AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            return getRuntimeValue(bio, exitCall, _requestMessage?.RequestUri);
        }

        public void ReplaceHeader(string name, string value)
        {
            // An empty value returns at once, leaving any existing header as it is.
            if (string.IsNullOrEmpty(value))
                return;

            Log.Trace($"Replacing header {name} = {value}");
            IHttpHeaders headers = _requestMessage?.Headers.Wrapper;
            if (headers == null)
            {
                Log.Debug("Headers property in request message is null.");
                return;
            }

            try
            {
                // A failed removal is logged and ignored, so the add below is still attempted.
                headers.Remove(name);
            }
            catch (Exception e)
            {
                Log.Debug(e, $"ReplaceHeader exception removing {name}");
            }

            // A rejected value is not added, so after the removal above the header is absent.
            if (HttpHeaderSanitizer.IsHeaderValueSafeToAdd(name, value))
            {
                headers.Add(name, value);
            }
        }
    }
}
