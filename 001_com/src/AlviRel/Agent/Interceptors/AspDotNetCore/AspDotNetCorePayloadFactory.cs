/*
 * Chooses between two request-reflector implementations according to the weak-reference switch. It
 * also adapts raw request and invoked objects to whichever reflector is in use. With the dynamic
 * reflector, request objects are handed over as reflector wrappers and invoked objects as
 * ReflectedObject instances; otherwise the raw objects pass through unchanged. Responses always
 * pass through as underlying objects and share one response reflector.
 */
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Utilities.Reflection;
using System.Threading;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    public static class AspDotNetCorePayloadFactory
    {
        /// <summary>
        /// Receives GetReflectorType as a delegate, not as the value it returns at type
        /// initialization.
        /// </summary>
        private static ReflectorActivator<object, IHttpRequest> _requestReflectorActivator = new ReflectorActivator<object, IHttpRequest>(AspDotNetCoreConfiguration.GetReflectorType); 
        private static readonly IAspDotNetCoreResponseReflector _responseReflectorInstance = new AspDotNetCoreResponseReflector();

        public static object ToReflectorRequestObject(IAspDotNetCoreRequestReflector requestReflector, object rawRequestObject)
        {
            // The reflector argument should come from GetUniqueRequestReflectorForRequest, so that
            // the object form matches the reflector it will be used with.
            if (requestReflector is AspDotNetCoreDynamicRequestReflector)
            {
                return _requestReflectorActivator.New(rawRequestObject).Wrapper;
            }

            return rawRequestObject;
        }

        public static object ToReflectorRequestObject(
            IAspDotNetCoreRequestReflector requestReflector,
            Reflector<object, IHttpRequest> reflector)
        {
            if (requestReflector is AspDotNetCoreDynamicRequestReflector)
            {
                return reflector.Wrapper;
            }

            return reflector.Object;
        }
        
        public static object ToReflectorInvokedObject(IAspDotNetCoreRequestReflector requestReflector, object rawInvokedObject)
        {
            if (requestReflector is AspDotNetCoreDynamicRequestReflector)
            {
                return new ReflectedObject<object>(rawInvokedObject, AspDotNetCoreConfiguration.GetReflectorType());
            }
            return rawInvokedObject;
        }

        
        /// <summary>
        /// Each kind is stored at most once in its own field; EnsureInitialized may run the factory
        /// more than once under a race, but it keeps only one instance. Flipping UseWeakReferences
        /// switches which cached instance is returned and does not discard the other one.
        /// </summary>
        public static IAspDotNetCoreRequestReflector GetUniqueRequestReflectorForRequest()
        {
            if (AspDotNetCoreConfiguration.UseWeakReferences)
            {
                return LazyInitializer.EnsureInitialized(ref _weakRefRequestReflectorInstance,
                    () => new AspDotNetCoreDynamicRequestReflector());
            }
            return LazyInitializer.EnsureInitialized(ref _legacyRequestReflectorInstance,
                () => new AspDotNetCoreRequestReflector());
        }

        private static IAspDotNetCoreRequestReflector _weakRefRequestReflectorInstance;

        private static IAspDotNetCoreRequestReflector _legacyRequestReflectorInstance;

        public static object GetResponseObject(object rawResponseObject)
        {
            return rawResponseObject;
        }

        /// <summary>
        /// Unlike the request overload, this returns the underlying object whichever reflector is
        /// active.
        /// </summary>
        public static object GetResponseObject(Reflector<object, IHttpResponse> reflector)
        {
            return reflector.Object;
        }
        
        public static IAspDotNetCoreResponseReflector ResponseReflector => _responseReflectorInstance;
    }
}
