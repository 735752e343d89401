/*
 * Hooks four ASP.NET Core request points. The Invoke(HttpContext) method of three middleware
 * classes is routed to a separate interceptor for each class, and the generic Set method of
 * IFeatureCollection implementations goes to the set-feature interceptor. The interface name comes
 * from the static FeatureCollectionInstrumentedInterface field, filled from
 * Libraries.AspNetCore.IFeatureCollection rather than from a string literal.
 */
using AlviRel.Agent.Conf;
using AlviRel.Common.Utilities;
using System;
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Captures information about an incoming HTTP transaction.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AspDotNetCoreInstrumentor : AInstrumentor
    {
        public const string SetFeatureInterceptorName = "ASP.NET Core HttpContext Set Feature";
        public const string MiddlewareInvokeInterceptorName = "ASP.NET Core RequestServicesContainerMiddleWare Invoke";
        public const string RouterMiddlewareCaptureInterceptorName = "ASP.NET Core RouterMiddleware Capture";
        public const string UsePathBaseMiddleWareCaptureInterceptorName = "ASP.NET Core UsePathBaseMiddleware Capture";
        public const string RequestServiceInstrumentedClassName = "Microsoft.AspNetCore.Hosting.Internal.RequestServicesContainerMiddleware";
        public const string RouterMiddlewareInstrumentedClassName = "Microsoft.AspNetCore.Builder.RouterMiddleware";
        public const string UsePathBaseMiddlewareInstrumentedClassName = "Microsoft.AspNetCore.Builder.Extensions.UsePathBaseMiddleware";

        public AspDotNetCoreInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassToInstrument(RequestServiceInstrumentedClassName,
                new MethodMatch("System.Threading.Tasks.Task Invoke(Microsoft.AspNetCore.Http.HttpContext)", MiddlewareInvokeInterceptorName));

            Instrumentation.AddClassToInstrument(RouterMiddlewareInstrumentedClassName,
                new MethodMatch("System.Threading.Tasks.Task Invoke(Microsoft.AspNetCore.Http.HttpContext)", RouterMiddlewareCaptureInterceptorName));

            Instrumentation.AddClassToInstrument(UsePathBaseMiddlewareInstrumentedClassName,
                new MethodMatch("System.Threading.Tasks.Task Invoke(Microsoft.AspNetCore.Http.HttpContext)", UsePathBaseMiddleWareCaptureInterceptorName));

            // Set is matched both by its plain signature and by the explicit interface form with
            // the IFeatureCollection prefix. In both patterns T1 is the method's own generic
            // parameter, used as the type of its single argument.
            Instrumentation.AddClassToInstrument(FeatureCollectionInstrumentedInterface, ClassMatchType.ImplementsInterfaceSearchAll,
                 new MethodMatch("System.Void Set<T1>(T1)", SetFeatureInterceptorName),
                 new MethodMatch("System.Void Microsoft.AspNetCore.Http.Features.IFeatureCollection.Set<T1>(T1)", SetFeatureInterceptorName)

                 );
        }
        /// <summary>
        /// This static field is declared after the constructor, but static initialisers run before
        /// any instance is constructed. The constructor therefore reads the initialised value.
        /// </summary>
        public static readonly string FeatureCollectionInstrumentedInterface = Libraries.AspNetCore.IFeatureCollection.FullName;
    }
}
