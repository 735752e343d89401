/*
 * Gets the service object held by a Service Fabric remoting dispatcher through its service member
 * and hands it to a ServiceContextReflector, which the Service property builds once per instance.
 * The member getter is built from a dispatcher type looked up by name. It is stored in a static
 * field shared by every instance.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceRemotingDispatcherReflector
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.ServiceRemotingDispatcherReflector");

        /// <summary>
        /// Only the first null dispatcher passed to any instance logs a warning; later ones log at
        /// debug level.
        /// </summary>
        private static bool _warnedServiceRemotingDispatcherIsNull;

        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _serviceGetter;

        private readonly object _serviceRemotingDispatcher;
        private ServiceContextReflector _serviceContextReflector;

        public ServiceRemotingDispatcherReflector(object serviceRemotingDispatcher)
        {
            if (serviceRemotingDispatcher == null)
            {
                Log.Log(_warnedServiceRemotingDispatcherIsNull ? LogLevel.Debug : LogLevel.Warn,
                    "ServiceRemotingDispatcher object is null, reflection would not work");
                _warnedServiceRemotingDispatcherIsNull = true;
                return;
            }

            _serviceRemotingDispatcher = serviceRemotingDispatcher;
        }

        public ServiceContextReflector Service =>
            _serviceContextReflector ?? (_serviceContextReflector = new ServiceContextReflector(GetService()));

        private object GetService()
        {
            if (_serviceRemotingDispatcher != null)
            {
                // The first type name that resolves wins, and the getter built against it reads
                // the member named service from the wrapped dispatcher.
                DynamicMethodUtils.InitOnceGetterDelegate(
                    ref _serviceGetter,
                    // remoting v1 or earlier
                    Type.GetType("Microsoft.ServiceFabric.Services.Remoting.Runtime.ServiceRemotingDispatcher, Microsoft.ServiceFabric.Services")
                    // remoting v2
                    ?? Type.GetType("Microsoft.ServiceFabric.Services.Remoting.Runtime.ServiceRemotingDispatcher, Microsoft.ServiceFabric.Services.Remoting")
                    // remoting v2.1
                    ?? Type.GetType("Microsoft.ServiceFabric.Services.Remoting.V1.Runtime.ServiceRemotingDispatcher, Microsoft.ServiceFabric.Services.Remoting"),
                    new[] {"service"}, bindingAttr:
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                return _serviceGetter.Call(_serviceRemotingDispatcher);
            }

            return null;
        }
    }
}
