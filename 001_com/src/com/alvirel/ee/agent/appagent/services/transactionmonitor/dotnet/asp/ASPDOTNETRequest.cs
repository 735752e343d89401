/*
 * Wraps a System.Web request as a request payload that reports the HTTP method and a server URL.
 * init forwards to the base init with the singleton request and response reflectors and then
 * records the session ID. On CLR 4 or later, GetServerUrl looks for route data whose handler is a
 * PageRouteHandler and uses the absolute form of that handler's virtual path. Otherwise, or when
 * no path can be obtained, it uses the request's FilePath. The getters for the route handler and
 * virtual path properties sit in static fields, shared by every instance.
 */
using System;
using AlviRel.Agent.Conf;
using AlviRel.Agent.translated_release.customimpls.customfiles;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.asp
{
    internal class ASPDOTNETRequest : DotNetRequestPayload
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.ASPDOTNETRequest");

        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getRouteHandler;
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _getVirtualPath;

        public virtual ASPDOTNETRequest init(Object httpRequest, Object invokedObject, String envClassName,
        Object[] paramValues, bool useServerUrl, bool useControllerActionUrl, bool useControllerAreaUrl, bool useControllerContextRouteData)
        {
            init(httpRequest, invokedObject, envClassName, RequestReflector.getInstance(),
    ResponseReflector.getInstance(), paramValues, useServerUrl, useControllerActionUrl, useControllerAreaUrl, useControllerContextRouteData);
            this.sessionID = getSessionID();
            return this;
        }

        protected override string GetHttpMethod(object requestObject)
        {
            // Any request object that is not an HttpRequest gives null.
            if (requestObject is System.Web.HttpRequest httpRequest)
            {
                return httpRequest.HttpMethod;
            }
            return null;
        }

        protected override string GetServerUrl()
        {
            // Here a non-HttpRequest gives an empty string, not null as GetHttpMethod does.
            if (!(requestObject is System.Web.HttpRequest httpRequest))
            {
                return string.Empty;
            }
            string url = null;
            if (SystemInformation.ClrVersionMajor >= 4)
            {
                RequestContextRouteDataContainer d = new RequestContextRouteDataContainer(requestObject);

                var routeData = d.RouteDataObject;
                if (routeData != null)
                {
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getRouteHandler, routeData, "RouteHandler");
                    var routeHandler = _getRouteHandler.Call(routeData);
                    // The check uses the exact runtime type name, so a subclass of
                    // PageRouteHandler does not match and falls through to FilePath.
                    if ((routeHandler != null) && routeHandler.GetType().ToString() == "System.Web.Routing.PageRouteHandler")
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate(ref _getVirtualPath, routeHandler, "VirtualPath");
                        var virtualPath = _getVirtualPath.Call(routeHandler);
                        try
                        {
                            if (virtualPath != null)
                            {
                                // For example, ~/Orders/List.aspx in an application rooted at
                                // /shop becomes /shop/Orders/List.aspx.
                                url = System.Web.VirtualPathUtility.ToAbsolute(virtualPath);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Debug(e, $"Exception when trying convert virtual path to absolute path for a server URL. Virtual path was: {virtualPath}");
                            // this is fine. fall back to FilePath
                        }
                    }
                }
            }

            // Reached on older CLRs, or with no route data, another handler type, a null virtual
            // path, or when the conversion threw.
            if (url == null)
            {
                url = httpRequest.FilePath;
            }
            return url;
        }
    }
}
