using System;
using System.Diagnostics;
using System.Linq;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;

using Binding = System.Reflection.BindingFlags;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// This class acts as a factory in how we decide what "version" of the ASP.NET Core application we are instrumenting.
    /// We use a combination of Feature Switching (depending on what version feature is available) and strategy patterns
    /// for the various ways to inspect and instrument different versions of ASP.NET Core.
    /// </summary>
    internal class AspDotNetCoreInterceptorFactory
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AspDotNetCoreInterceptorFactory");

        private volatile bool _initialized = false;
        private Version _aspNetCoreVersion;
        private volatile bool _legacyInitialized = false;
        private AspDotNetCoreMvcNamingInitializer _mvcNamingInitializer;
        private AspDotNetCoreInterceptor _aspDotNetCoreInterceptor;
        private AspDotNetCoreRouterMiddlewareCaptureInterceptor _routerMiddlewareCaptureInterceptor;
        private AspDotNetCoreUsePathBaseMiddlewareCaptureInterceptor _usePathBaseMiddlewareCaptureInterceptor;
        private object _syncRoot = new object();

        private enum Routing
        {
            NotDetermined = 0,
            Mvc = 1,
            Endpoint = 2,
            Custom = 3,
        }

        /// <summary>
        /// Decides the framework version once, from the first intercepted object that reaches here.
        /// Later calls return without looking at their object. The version is read from the
        /// assembly of the first expected type found in the object's hierarchy, or from the
        /// object's own type if none is found.
        /// </summary>
        private void EnsureInitialized(object objectToInspect, params RuntimeType[] expectedTypes)
        {
            // Identify whether this is ASP.NET Core using the assembly naming to signal. We don't necessarily care
            // about the version of the ASP.NET Core the customer is using but internally we need to know.
            if (!_initialized)
            {
                Type matchedType = null;
                // Order of expectedTypes matters: the first type found in the hierarchy wins, and
                // later candidates are not checked.
                foreach (var expected in expectedTypes)
                {
                    matchedType = expected.FindInObjectTypeHierarchy(objectToInspect);
                    if (matchedType != null)
                    {
                        break;
                    }
                }

                // return the matching type, or the object type, if no type was found in the hierarchy
                var assemblyName = (matchedType ?? objectToInspect.GetType()).Assembly.GetName();

                lock (_syncRoot)
                {
                    // Another thread may have finished initialization between the unlocked check
                    // and taking the lock. Rechecking keeps the version from being overwritten and
                    // logged twice.
                    if (_initialized)
                    {
                        return;
                    }

                    if (assemblyName.FullName.StartsWith("Microsoft.AspNetCore.", StringComparison.InvariantCulture))
                    {
                        _aspNetCoreVersion = assemblyName.Version;

                        if (objectToInspect.GetType() != matchedType)
                        {
                            Log.Info($"AspNetCore version: {_aspNetCoreVersion} (used object type {objectToInspect.GetType().FullName} via {matchedType?.FullName ?? "<null>"} [{string.Join(", ", expectedTypes.Select(t => t.FullName))}])");
                        }
                        else
                        {
                            Log.Info($"AspNetCore version: {_aspNetCoreVersion} (used object type {objectToInspect.GetType().FullName} [{string.Join(", ", expectedTypes.Select(t => t.FullName))}])");
                        }

                        // These logged properties read _aspNetCoreVersion, so they must stay after
                        // it is assigned.
                        Log.Debug($"IsAspNetCore3OrGreater = {IsAspNetCore3OrGreater}, Routing = {RoutingUsed}");
                        Log.Debug($"UseV1Instrumentation = {UseV1Instrumentation}, UseV2Instrumentation = {UseV2Instrumentation}, " +
                                  $"UseV3MVCInstrumentation = {UseV3MVCInstrumentation}, UseV3HttpInstrumentation = {UseV3HttpInstrumentation}");
                    }
                    else
                    {
                        // Unknown hosts are treated as 2.0. That makes IsAspNetCore20x true, so
                        // UseV1Instrumentation is true whatever the configuration says.
                        _aspNetCoreVersion = new Version(2, 0);
                        if (objectToInspect.GetType() != matchedType)
                        {
                            Log.Warn($"Executing object is not from Microsoft.AspNetCore, falling back to v2.0 behavior: {objectToInspect.GetType().FullName} via {matchedType?.FullName ?? "<null>"} [{string.Join(", ", expectedTypes.Select(t => t.FullName))}]");
                        }
                        else
                        {
                            Log.Warn($"Executing object is not from Microsoft.AspNetCore, falling back to v2.0 behavior: {objectToInspect.GetType().FullName}");
                        }
                    }

                    // The volatile flag is written last. A thread that sees it set also sees
                    // _aspNetCoreVersion, which the version properties dereference; they would
                    // throw on a null version.
                    _initialized = true;
                }
            }
        }

        /// <summary>
        /// Builds the shared v1 interceptors once. All three share one naming initializer. The
        /// double-checked lock reuses _syncRoot with EnsureInitialized.
        /// </summary>
        private void EnsureLegacyInitialized()
        {
            if (!_legacyInitialized)
            {
                lock (_syncRoot)
                {
                    if (_legacyInitialized)
                    {
                        return;
                    }

                    // Since lots of stuff done is static in .NET Core, we can assume these are singletons and therefore
                    // remain constant after we do our instrumentation. We generate these here since we rely on the reflection to determine which version we're using.
                    _mvcNamingInitializer = new AspDotNetCoreMvcNamingInitializer();
                    _aspDotNetCoreInterceptor = new AspDotNetCoreInterceptor(_mvcNamingInitializer);
                    _routerMiddlewareCaptureInterceptor = new AspDotNetCoreRouterMiddlewareCaptureInterceptor(_mvcNamingInitializer);
                    _usePathBaseMiddlewareCaptureInterceptor = new AspDotNetCoreUsePathBaseMiddlewareCaptureInterceptor(_mvcNamingInitializer);

                    // Note that this is intentionally done in two steps. We don't want to enable the interceptors until everything is ready.
                    _legacyInitialized = true;
                }
            }
        }

        // Helper properties for determining what to do with interceptions

        private bool IsAspNetCore1x => _aspNetCoreVersion.Major == 1;
        /// <summary>
        /// All version properties require EnsureInitialized to have run, because _aspNetCoreVersion
        /// is null until then. Examples: 2.0 gives IsAspNetCore20x; 2.1 and 2.2 give
        /// IsAspNetCore21x.
        /// </summary>
        private bool IsAspNetCore20x => _aspNetCoreVersion.Major == 2 && _aspNetCoreVersion.Minor == 0;
        private bool IsAspNetCore21x => _aspNetCoreVersion.Major == 2 && _aspNetCoreVersion.Minor >= 1;
        private bool IsAspNetCore3OrGreater => _aspNetCoreVersion.Major >= 3;
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the legacy switch only affects 2.1 and later 2.x.
        /// 1.x and 2.0 always use V1; 2.2 uses V1 only when legacy is enabled.
        /// </summary>
        private bool UseV1Instrumentation => IsAspNetCore1x || IsAspNetCore20x || IsAspNetCore21x && AspDotNetCoreConfiguration.LegacyInstrumentationEnabled;
        /// <summary>
        /// For 2.1+ with legacy off, V2 is used when the configured instrumentation is unset,
        /// ResourceInvoker or Endpoint. For 3.0 and later it is used only when ResourceInvoker is
        /// configured explicitly.
        /// </summary>
        private bool UseV2Instrumentation => IsAspNetCore21x
                                             && !AspDotNetCoreConfiguration.LegacyInstrumentationEnabled
                                             && (AspDotNetCoreConfiguration.ConfiguredInstrumentation == AspDotNetCoreConfiguration.Instrumentation.ResourceInvoker
                                             || AspDotNetCoreConfiguration.ConfiguredInstrumentation == null
                                             || AspDotNetCoreConfiguration.ConfiguredInstrumentation == AspDotNetCoreConfiguration.Instrumentation.Endpoint)
                                             || IsAspNetCore3OrGreater && AspDotNetCoreConfiguration.ConfiguredInstrumentation == AspDotNetCoreConfiguration.Instrumentation.ResourceInvoker;
        private bool UseV3MVCInstrumentation => IsAspNetCore3OrGreater && (AspDotNetCoreConfiguration.ConfiguredInstrumentation == AspDotNetCoreConfiguration.Instrumentation.Endpoint || AspDotNetCoreConfiguration.ConfiguredInstrumentation == null);
        /// <summary>
        /// This does not depend on the version, so it is the only property that can be read before
        /// EnsureInitialized.
        /// </summary>
        private bool UseV3HttpInstrumentation => AspDotNetCoreConfiguration.ConfiguredInstrumentation == AspDotNetCoreConfiguration.Instrumentation.Http;

        /// <summary>
        /// Written without the lock by the Create methods; concurrent first requests may each log a
        /// determination.
        /// </summary>
        private Routing RoutingUsed { get; set; } = Routing.NotDetermined;

        /// <summary>
        /// Creates an appropriate interceptor for the ASP.NET Core v1.x based support.
        /// </summary>
        public AspDotNetCoreInterceptor CreateAspDotNetCoreV1Interceptor()
        {
            // Does no initialization of its own. It relies on EnsureLegacyInitialized having run
            // through one of the other v1 Create methods, and throws otherwise.
            if (_aspDotNetCoreInterceptor == null)
            {
                throw new InvalidOperationException("The AspDotNetCoreInterceptorFactory is not initialized but it should be!");
            }

            return _aspDotNetCoreInterceptor;
        }

        /// <summary>
        /// Creates an appropriate interceptor for the ASP.NET Core v1.1 or v1.0 support.
        /// </summary>
        public AspDotNetCoreRequestServicesContainerMiddlewareInterceptor CreateMiddlewareInvokeInterceptor()
        {
            // Without an execution environment there is no object to inspect. No interceptor is
            // returned, and the version stays undecided for a later call.
            if (MethodExecutionEnv.Current == null)
            {
                Log.Warn("MethodExecutionEnv.Current is null but expected execution environment on current thread.");
                return null;
            }

            EnsureInitialized(MethodExecutionEnv.Current.This, AspDotNetCoreRequestServicesContainerMiddlewareInterceptor.InterceptedClass);
            if (UseV1Instrumentation)
            {
                EnsureLegacyInitialized();
                // A fresh interceptor per call, unlike the router and path-base interceptors,
                // which are shared instances.
                return new AspDotNetCoreRequestServicesContainerMiddlewareInterceptor();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates an appropriate interceptor for the ASP.NET Core v1.1 or v1.0 support.
        /// </summary>
        public AspDotNetCoreRouterMiddlewareCaptureInterceptor CreateRouterMiddlewareCaptureInterceptor()
        {
            if (MethodExecutionEnv.Current == null)
            {
                Log.Warn("MethodExecutionEnv.Current is null but expected execution environment on current thread.");
                return null;
            }

            // Reaching the router middleware means MVC routing, even if ResourceInvoker was
            // reached first and marked the routing Custom.
            if (RoutingUsed == Routing.NotDetermined || RoutingUsed == Routing.Custom)
            {
                RoutingUsed = Routing.Mvc;
                Log.Info("Determined ASP.NET Core routing being used is Mvc");
            }
            else if (RoutingUsed != Routing.Mvc)
            {
                // A routing already set to Endpoint is kept; only a warning is logged.
                Log.Warn($"Routing was previously determined to be {RoutingUsed}");
            }

            EnsureInitialized(MethodExecutionEnv.Current.This, AspDotNetCoreRouterMiddlewareCaptureInterceptor.InterceptedClass);
            if (UseV1Instrumentation)
            {
                EnsureLegacyInitialized();
                return _routerMiddlewareCaptureInterceptor;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates an appropriate interceptor for the ASP.NET Core v1.1 or v1.0 support.
        /// </summary>
        public AspDotNetCoreUsePathBaseMiddlewareCaptureInterceptor CreateUsePathBaseMiddlewareCaptureInterceptor()
        {
            if (MethodExecutionEnv.Current == null)
            {
                Log.Warn("MethodExecutionEnv.Current is null but expected execution environment on current thread.");
                return null;
            }

            EnsureInitialized(MethodExecutionEnv.Current.This, AspDotNetCoreUsePathBaseMiddlewareCaptureInterceptor.InterceptedClass);
            if (UseV1Instrumentation)
            {
                EnsureLegacyInitialized();
                return _usePathBaseMiddlewareCaptureInterceptor;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates an interceptor for the given interface after potentially having established ASP.NET version dependent behavior on each instance.
        /// </summary>
        public AspDotNetCoreHttpContextSetFeatureInterceptor CreateHttpContextSetFeatureInterceptor()
        {
            if (MethodExecutionEnv.Current == null)
            {
                Log.Warn("MethodExecutionEnv.Current is null but expected execution environment on current thread.");
                return null;
            }

            EnsureInitialized(MethodExecutionEnv.Current.This, AspDotNetCoreHttpContextSetFeatureInterceptor.InterceptedInterface);
            if (UseV1Instrumentation)
            {
                EnsureLegacyInitialized();
                return new AspDotNetCoreHttpContextSetFeatureInterceptor();
            }

            return null;
        }

        /// <summary>
        /// Creates an appropriate interceptor for the ASP.NET Core v2.x support.
        /// </summary>
        public AspDotNetCoreResourceInvokerInterceptor CreateResourceInvokerInterceptor()
        {
            if (MethodExecutionEnv.Current == null)
            {
                Log.Warn("MethodExecutionEnv.Current is null but expected execution environment on current thread.");
                return null;
            }

            // Custom is set only from NotDetermined, so it never replaces an Mvc determination.
            if (RoutingUsed == Routing.NotDetermined)
            {
                RoutingUsed = Routing.Custom;
                Log.Info($"Reached ResourceInvoker without determining ASP.NET Core routing being used. Some custom routing is involved.");
            }

            EnsureInitialized(MethodExecutionEnv.Current.This, AspDotNetCoreResourceInvokerInterceptor.InterceptedClassV2, AspDotNetCoreResourceInvokerInterceptor.InterceptedClassV3x);
            // Note that 3.x this won't be used here at Action context execution. We use a different strategy for using v3.x ResourceInvoker-based instrumentation.
            if (UseV2Instrumentation)
            {
                return new AspDotNetCoreResourceInvokerInterceptor();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates an appropriate interceptor for the ASP.NET Core v3.x support.
        /// </summary>
        public AspDotNetCoreHostingInterceptor CreateHostingInterceptor()
        {
            if (MethodExecutionEnv.Current == null)
            {
                Log.Warn("MethodExecutionEnv.Current is null but expected execution environment on current thread.");
                return null;
            }

            // The configuration is checked before EnsureInitialized. When Http instrumentation is
            // not configured, this path never fixes the version.
            if (UseV3HttpInstrumentation)
            {
                EnsureInitialized(MethodExecutionEnv.Current.This, AspDotNetCoreHostingInterceptor.InterceptedClass2x, AspDotNetCoreHostingInterceptor.InterceptedClass3x);
                return new AspDotNetCoreHostingInterceptor();
            }

            return null;
        }
    }
}
