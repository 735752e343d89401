/*
 * Gets the service implementation object held by a remoting v2 message dispatcher and wraps it in
 * a ServiceContextReflector, which the Service property creates once per instance and then reuses.
 * The getter for the serviceImplementation member is built from the V2 dispatcher type looked up
 * by name and kept in a static field for every instance of this class.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceRemotingMessageDispatcherReflector
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.ServiceRemotingMessageDispatcherReflector");

        /// <summary>
        /// The first null dispatcher passed to the constructor logs a warning; later ones log at
        /// debug level.
        /// </summary>
        private static bool _warnedServiceRemotingMessageDispatcherIsNull;

        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _serviceGetter;

        private readonly object _ServiceRemotingMessageDispatcher;
        private ServiceContextReflector _serviceContextReflector;

        public ServiceRemotingMessageDispatcherReflector(object ServiceRemotingMessageDispatcher)
        {
            if (ServiceRemotingMessageDispatcher == null)
            {
                Log.Log(_warnedServiceRemotingMessageDispatcherIsNull ? LogLevel.Debug : LogLevel.Warn,
                    "ServiceRemotingMessageDispatcher object is null, reflection would not work");
                _warnedServiceRemotingMessageDispatcherIsNull = true;
                return;
            }

            _ServiceRemotingMessageDispatcher = ServiceRemotingMessageDispatcher;
        }

        public ServiceContextReflector Service =>
            _serviceContextReflector ?? (_serviceContextReflector = new ServiceContextReflector(GetService()));

        private object GetService()
        {
            if (_ServiceRemotingMessageDispatcher != null)
            {
                // Only one type name is tried here, unlike the three-name lookup used for the
                // older dispatcher.
                DynamicMethodUtils.InitOnceGetterDelegate(
                    ref _serviceGetter,
                    // remoting v2
                    Type.GetType("Microsoft.ServiceFabric.Services.Remoting.V2.Runtime.ServiceRemotingMessageDispatcher, Microsoft.ServiceFabric.Services.Remoting"),
                    new[] { "serviceImplementation" }, bindingAttr:
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                return _serviceGetter.Call(_ServiceRemotingMessageDispatcher);
            }

            return null;
        }
    }
}
