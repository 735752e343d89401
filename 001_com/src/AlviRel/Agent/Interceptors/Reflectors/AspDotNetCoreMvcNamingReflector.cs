/*
 * Works out a slash-separated controller name for an ASP.NET Core request by running its routing
 * again through reflection-built delegates. The constructor looks up the routing types by name and
 * builds delegates kept in static fields, which all instances share. GetBtName may first strip the
 * configured path base from the request path. It then builds a RouteContext, lets the middleware's
 * router route it, waits briefly for the result and reads the route values into the name. Any path
 * it changes is put back in a finally block, so later code sees the request unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal class AspDotNetCoreMvcNamingReflector : IAspDotNetCoreMvcNamingReflector
    {
        /// <summary>
        /// RouteAsync gets this many milliseconds to finish; if it takes longer, ExecuteRouting
        /// logs a warning and returns null.
        /// </summary>
        private const int DefaultRoutingWaitTimeInMs = 2;
        /// <summary>
        /// This is both the separator inside the built name and the character ShouldReplacePath
        /// expects right after a matching path base.
        /// </summary>
        private const string Delimiter = "/";
        private static readonly Log.LazyLogger Log = new Log.LazyLogger(
            "com.alvirel.tm.ws.http.AspDotNetCoreMvcNamingReflector");

        /// <summary>
        /// The router middleware instance; its _router field supplies the router that is replayed
        /// for each request.
        /// </summary>
        private readonly object _routerMiddleware;
        /// <summary>
        /// This is set only in the constructor; while it is false, GetBtName returns null without
        /// touching the request.
        /// </summary>
        private readonly bool _initializationSuccess;
        /// <summary>
        /// This may be null; when it is, path-base handling is skipped in both setup and GetBtName.
        /// </summary>
        private readonly object _usePathBaseMiddleware;

        private Type _httpContextType;
        private Type _routeContextType;
        private Type _routeDataType;
        private Type _taskType;

        // Types used by UsePathbaseMiddleware
        private Type _pathStringType;
        private Type _usePathBaseMiddlewareType;

        /// <summary>
        /// These static delegates are filled through the InitOnce helpers, so every instance of the
        /// reflector shares them.
        /// </summary>
        private static OneParameterMethods.SafeOneParameterInstanceConstructorDelegate<object, object> 
            _routeContextConstructorDelegate;

        private static OneParameterMethods.SafeOneParameterVoidInstanceMethodDelegate<object, object>
            _routeDataRoutersAddDelegate;

        private static OneParameterMethods.SafeOneParameterInstanceMethodDelegate<object, object, object>
            _routerRouteAsyncDelegate;

        private static OneParameterMethods.SafeOneParameterInstanceMethodDelegate<bool, object, int>
            _taskWaitDelegate;

        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getRouter;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getRouteData;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getRouteDataRouters;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getRouteContextHandler;
        private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<string, object>, object> _getRouteDataValues;

        // Delegates used by UsePathBaseMiddleware
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _getPathStringValue;
        private static OneParameterMethods.SafeOneParameterInstanceConstructorDelegate<object, string> _pathStringConstructorDelegate;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getRequestPath;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getUserPathBaseMiddlewarePathBase;

        // Delegates used to properly determine handler name with custom UsePathBase()  
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getHttpContextRequest;
        private static OneParameterMethods.SafeOneParameterVoidInstanceMethodDelegate<object, object>
            _httpRequestSetPathDelegate;

        /// <summary>
        /// A null router middleware is only logged here. Any exception thrown during type or
        /// delegate setup is caught and leaves _initializationSuccess false instead of reaching the
        /// caller.
        /// </summary>
        public AspDotNetCoreMvcNamingReflector(object routerMiddleWare, object usePathBaseMiddleware)
        {
            _routerMiddleware = routerMiddleWare;
            _usePathBaseMiddleware = usePathBaseMiddleware;

            if (_routerMiddleware == null)
            {
                Log.Warn("Router middleware cannot be null.");
            }

            try
            {
                InitializeTypes();
                InitializeDelegates();
                if (_usePathBaseMiddleware != null)
                {
                    InitializeDynamicMethodsUsedByUsePathBaseMiddleware();
                }
                _initializationSuccess = true;
            }
            catch (Exception e)
            {
                Log.Warn("An exception occured while initializing types and delegates: " + e);
                _initializationSuccess = false;
            }
            if (_initializationSuccess)
            {
                Log.Info("Successfully initialized.");
            }
        }

        /// <summary>
        /// This returns null after failed setup, on any exception, when routing times out, when no
        /// handler is found, or when there is no controller value.
        /// </summary>
        public string GetBtName(object httpContext)
        {
            if (!_initializationSuccess)
            {
                return null;
            }

            // These are declared outside the try block so that the finally block can restore the
            // original path.
            var shouldResetPath = false;
            object httpRequest = null;
            object oldPathInRequest = null;

            try
            {
                if (_usePathBaseMiddleware != null)
                {
                    // The Request getter is resolved from the live context object rather than from
                    // the looked-up HttpContext type.
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getHttpContextRequest, httpContext, "Request");
                    httpRequest = _getHttpContextRequest.Call(httpContext);
                    
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getRequestPath, httpRequest, "Path");
                    oldPathInRequest = _getRequestPath.Call(httpRequest);

                    // For example, with path base "/api" and request path "/api/orders", the
                    // request path is set to "/orders" for routing.
                    if (ShouldReplacePath(GetPathBaseFromMiddleware(), oldPathInRequest, out var newPathInRequest))
                    {
                        // The setter is resolved from the runtime request type and takes a
                        // PathString, which is the type ShouldReplacePath creates.
                        OneParameterMethods.InitOnce(ref _httpRequestSetPathDelegate, httpRequest.GetType(),
                            "set_Path", _pathStringType);
                        _httpRequestSetPathDelegate.Call(httpRequest, newPathInRequest);
                        shouldResetPath = true;
                    }
                }
                return ExecuteRouting(httpContext);
            }
            catch (Exception e)
            {
                Log.Warn("An exception occured while attempting to get the controller-action handler: " + e);
            }
            finally
            {
                // The original path is written back only if it was replaced, so the rest of the
                // pipeline still sees the full path.
                if (_usePathBaseMiddleware != null && shouldResetPath)
                {
                    _httpRequestSetPathDelegate.Call(httpRequest, oldPathInRequest);
                }
            }

            return null;
        }

        /// <summary>
        /// This builds a fresh RouteContext from the request and adds the router to its
        /// RouteData.Routers. It then calls RouteAsync and waits for a handler to be chosen.
        /// </summary>
        private string ExecuteRouting(object httpContext)
        {
            var routeContext = _routeContextConstructorDelegate.Call(httpContext);
            var router = _getRouter.Call(_routerMiddleware);
            var routeData = _getRouteData.Call(routeContext);
            var routeDataRouters = _getRouteDataRouters.Call(routeData);

            // The Add method is resolved from the runtime types of the collection and the router.
            OneParameterMethods.InitOnce(ref _routeDataRoutersAddDelegate, routeDataRouters.GetType(),
                "Add", router.GetType());
            _routeDataRoutersAddDelegate.Call(routeDataRouters, router);

            var task = _routerRouteAsyncDelegate.Call(router, routeContext);

            // Task.Wait(int) returns false when the timeout passes before the task completes.
            if (!_taskWaitDelegate.Call(task, DefaultRoutingWaitTimeInMs))
            {
                Log.Warn("Waited for too long for the RouteAsync task to complete");
                return null;
            }

            var handler = _getRouteContextHandler.Call(routeContext);
            if (handler == null)
            {
                Log.Debug("Controller Action handler not found.");
                return null;
            }

            // RouteData is read again after routing instead of reusing the earlier instance, so
            // the values come from whatever RouteData the context holds after RouteAsync.
            routeData = _getRouteData.Call(routeContext);
            var routeDataValues = _getRouteDataValues.Call(routeData);

            return ConstructBtName(routeDataValues);
        }

        private object GetPathBaseFromMiddleware()
        {
            return _getUserPathBaseMiddlewarePathBase.Call(_usePathBaseMiddleware);
        }

        /// <summary>
        /// A null path value counts as empty. The match ignores case and must end at a segment
        /// boundary: with base "/api", "/API/x" gives "/x" and "/api" gives "", while "/apix" does
        /// not match. An empty base matches every path and leaves it unchanged.
        /// </summary>
        private bool ShouldReplacePath(object pathBase, object pathInContext, out object newPathInContext)
        {
            var pathInContextValue = _getPathStringValue.Call(pathInContext) ?? string.Empty;
            var pathBaseValue = _getPathStringValue.Call(pathBase) ?? string.Empty;

            if (pathInContextValue.StartsWith(pathBaseValue, StringComparison.OrdinalIgnoreCase)
                && (pathInContextValue.Length == pathBaseValue.Length || pathInContextValue[pathBaseValue.Length] == Delimiter[0]))
            {
                newPathInContext = _pathStringConstructorDelegate.Call(pathInContextValue.Substring(pathBaseValue.Length));
                return true;
            }

            newPathInContext = null;
            return false;
        }

        /// <summary>
        /// With both naming flags on, the values area "Admin", controller "Home" and action "Index"
        /// give "/Admin/Home/Index". A value that is not a string adds nothing, because the as
        /// string cast yields null.
        /// </summary>
        private string ConstructBtName(IDictionary<string, object> routeDataValues)
        {            
            if (!routeDataValues.TryGetValue("controller", out var controller))
            {
                return null;
            }

            var sb = new StringBuilder(Delimiter);

            if (AspDotNetCoreConfiguration.ControllerAreaNamingEnabled
                && routeDataValues.TryGetValue("area", out var area))
            {
                sb.Append(area as string).Append(Delimiter);
            }
            
            sb.Append(controller as string);

            if (AspDotNetCoreConfiguration.ControllerActionNamingEnabled
                && routeDataValues.TryGetValue("action", out var action))
            {
                sb.Append(Delimiter).Append(action as string);
            }

            var btName = sb.ToString();
            return string.IsNullOrEmpty(btName) ? null : btName;
        }

        /// <summary>
        /// These types are looked up by assembly-qualified name, so the routing and HTTP
        /// abstraction assemblies must be loadable.
        /// </summary>
        private void InitializeTypes()
        {
            _routeContextType = Type.GetType("Microsoft.AspNetCore.Routing.RouteContext, Microsoft.AspNetCore.Routing.Abstractions");
            _httpContextType = Type.GetType("Microsoft.AspNetCore.Http.HttpContext, Microsoft.AspNetCore.Http.Abstractions");
            _routeDataType = Type.GetType("Microsoft.AspNetCore.Routing.RouteData, Microsoft.AspNetCore.Routing.Abstractions");
            _taskType = Type.GetType("System.Threading.Tasks.Task");
        }

        private void InitializeDelegates()
        {
            // This builds the RouteContext constructor that takes an HttpContext, which
            // ExecuteRouting calls for each request.
            OneParameterMethods.InitOnce(ref _routeContextConstructorDelegate, _routeContextType, _httpContextType);

            // The router is read from the middleware's _router field, resolved from the instance
            // passed in.
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getRouter, _routerMiddleware, "_router");
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getRouteData, _routeContextType, new[] { "RouteData" });
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getRouteDataRouters, _routeDataType, new[] { "Routers" });

            // We need to get type from instance because we need the implementing type here.
            // This is needed since the method is an explicit Interface implementation (names get decorated).
            var routerInstance = _getRouter.Call(_routerMiddleware);
            OneParameterMethods.InitOnce(ref _routerRouteAsyncDelegate, routerInstance.GetType(),
                "RouteAsync", _routeContextType);

            // The task delegate is built on Task.Wait(int), so the routing wait is bounded by
            // DefaultRoutingWaitTimeInMs.
            OneParameterMethods.InitOnce(ref _taskWaitDelegate, _taskType, "Wait", typeof(int));

            DynamicMethodUtils.InitOnceGetterDelegate(ref _getRouteContextHandler, _routeContextType, new[] { "Handler" });
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getRouteDataValues, _routeDataType, new[] { "Values" });
        }

        /// <summary>
        /// This builds the PathString value getter and string constructor, plus a reader for the
        /// _pathBase field of the path-base middleware.
        /// </summary>
        private void InitializeDynamicMethodsUsedByUsePathBaseMiddleware()
        {
            _pathStringType = Type.GetType("Microsoft.AspNetCore.Http.PathString, Microsoft.AspNetCore.Http.Abstractions");
            _usePathBaseMiddlewareType = Type.GetType("Microsoft.AspNetCore.Builder.Extensions.UsePathBaseMiddleware, Microsoft.AspNetCore.Http.Abstractions");

            DynamicMethodUtils.InitOnceGetterDelegate(ref _getPathStringValue, _pathStringType, new[] { "Value" });
            OneParameterMethods.InitOnce(ref _pathStringConstructorDelegate, _pathStringType, typeof(string));
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getUserPathBaseMiddlewarePathBase, _usePathBaseMiddlewareType, new[] { "_pathBase" });
        }
    }
}
