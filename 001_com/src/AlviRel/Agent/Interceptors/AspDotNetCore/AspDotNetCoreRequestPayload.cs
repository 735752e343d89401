/*
 * Builds the servlet-style request payload for an intercepted ASP.NET Core call. Both init
 * overloads pick the current request reflector from AspDotNetCorePayloadFactory and convert the
 * request and invoked objects into the form that reflector works with. They then call the base
 * init, record the invoked object's type and, when MVC naming applies, replace uri with an
 * MVC-derived name. Raw URL, path, content type and referrer are read through the reflector on
 * first use and cached until reset.
 */
using AlviRel.Common.Utilities.Injection;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Agent.Interceptors.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using System;
using System.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    internal class AspDotNetCoreRequestPayload : ServletRequest
    {
        public delegate string RetrieveName();

        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.AspDotNetCoreRequestPayload");
        
        private string _rawUrl;
        private string _path;
        private string _contentType;
        private string _urlReferrer;

        private INetHttpRequestReflector RequestReflector => (INetHttpRequestReflector) this.requestReflector;

        /// <summary>
        /// A null httpContext or a null Request is only logged, and the payload is still
        /// initialized with a null request. invokedObject must not be null, because GetType is
        /// called on it.
        /// </summary>
        public AspDotNetCoreRequestPayload init(IAspDotNetCoreMvcNamingInitializer mvcNamingInitializer, object invokedObject, string envClassName, object httpContext)
        {
            object request = null;

            if (httpContext == null)
            {
                Log.Warn($"HttpContext is null from {envClassName}.");
            }
            else
            {
                request = GetRequestObject(httpContext);
                if (request == null)
                {
                    Log.Warn($"HttpContext.Request is null from {envClassName}.");
                }
            }
            
            var uniqueRequestReflectorForRequest = AspDotNetCorePayloadFactory.GetUniqueRequestReflectorForRequest();
            
            base.init(AspDotNetCorePayloadFactory.ToReflectorRequestObject(uniqueRequestReflectorForRequest,request), AspDotNetCorePayloadFactory.ToReflectorInvokedObject(uniqueRequestReflectorForRequest,invokedObject), envClassName, uniqueRequestReflectorForRequest, AspDotNetCorePayloadFactory.ResponseReflector);

            invokedObjectClass = invokedObject.GetType();
            
            // This runs after base.init, so the MVC name replaces whatever uri holds at that
            // point.
            if (AspDotNetCoreConfiguration.ShouldUseMvcNaming)
            {
                uri = mvcNamingInitializer.GetMvcBtName(httpContext);
                Log.Debug($"MVC Naming Based Uri is [1]: {uri}");
            }
            return this;
        }

        /// <summary>
        /// Overload for callers that already hold a request reflector. The MVC name comes from the
        /// supplied delegate, which is only invoked, and so only needs to be non-null, when
        /// ShouldUseMvcNaming is true.
        /// </summary>
        public AspDotNetCoreRequestPayload init(Reflector<object, IHttpRequest> request, object invokedObject, string envClassName, RetrieveName mvcNameRetriever)
        {
            var uniqueRequestReflectorForRequest = AspDotNetCorePayloadFactory.GetUniqueRequestReflectorForRequest();

            base.init(AspDotNetCorePayloadFactory.ToReflectorRequestObject(uniqueRequestReflectorForRequest,request), AspDotNetCorePayloadFactory.ToReflectorInvokedObject(uniqueRequestReflectorForRequest,invokedObject), envClassName, uniqueRequestReflectorForRequest, AspDotNetCorePayloadFactory.ResponseReflector);

            invokedObjectClass = invokedObject.GetType();

            if (AspDotNetCoreConfiguration.ShouldUseMvcNaming)
            {
                uri = mvcNameRetriever.Invoke();                
                Log.Debug($"MVC Naming Based Uri is [2]: {uri}");
            }

            return this;
        }

        /// <summary>
        /// The ??= operator only stores a non-null result, so a null URL is not cached and the
        /// reflector is asked again on the next call. The three getters below follow the same
        /// pattern.
        /// </summary>
        public string GetRawUrl()
        {
            return _rawUrl ??= this.RequestReflector.GetRawUrl(Marker.Mark<IHttpRequest>(requestObject));
        }

        public string GetPath()
        {
            return _path ??= this.RequestReflector.GetPath(Marker.Mark<IHttpRequest>(requestObject));
        }

        public string GetContentType()
        {
            return _contentType ??= this.RequestReflector.GetContentType(Marker.Mark<IHttpRequest>(requestObject));
        }

        public string GetUrlReferrer()
        {
            return _urlReferrer ??= this.RequestReflector.GetUrlReferrer(Marker.Mark<IHttpRequest>(requestObject));   
        }

        /// <summary>
        /// Clears the cached strings so that a payload initialized again after reset reads them
        /// from the new request instead of returning the previous request's values.
        /// </summary>
        public override void reset()
        {
            base.reset();
            _rawUrl = null;
            _path = null;
            _contentType = null;
            _urlReferrer = null;
        }

        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getPropRequest;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getPropResponse;

        /// <summary>
        /// The getter delegate lives in a static field passed by ref, so every payload shares it.
        /// The binding flags let it find a Request property whether it is public, non-public or
        /// static.
        /// </summary>
        internal static object GetRequestObject(object httpContext)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropRequest, httpContext, "Request", false,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return _getPropRequest.Call(httpContext);
        }

        /// <summary>
        /// Same pattern as GetRequestObject, with a separate cached delegate for the Response
        /// property.
        /// </summary>
        internal static object GetResponseObject(object httpContext)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropResponse, httpContext, "Response", false,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return _getPropResponse.Call(httpContext);
        }
    }
}
