/*
 * Reads the ServiceInterfaceType member of a runtime-typed service proxy through a getter delegate
 * built once and kept in a static field, and caches the resulting Type on the instance.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceProxyReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ServiceProxyReflector");
        /// <summary>
        /// Shared by every instance, so only the first null proxy is logged as a warning and later
        /// ones at debug level.
        /// </summary>
        private static bool _warnedServiceProxyIsNull;

        private static DynamicMethodUtils.SafeGetterDelegate<Type, object> _serviceInterfaceTypeGetter;

        private readonly object _serviceProxy;

        private Type _serviceInterfaceType;

        public ServiceProxyReflector(object serviceProxy)
        {
            if (serviceProxy == null)
            {
                Log.Log(_warnedServiceProxyIsNull ? LogLevel.Debug : LogLevel.Warn,
                    "ServiceProxy object is null, reflection would not work");
                _warnedServiceProxyIsNull = true;
                return;
            }

            _serviceProxy = serviceProxy;
        }

        /// <summary>
        /// Only a non-null result is cached; a null from the getter, or from a null wrapped proxy,
        /// leads to a new lookup on every access.
        /// </summary>
        public Type ServiceInterfaceType => _serviceInterfaceType ?? (_serviceInterfaceType = GetServiceInterfaceType());

        private Type GetServiceInterfaceType()
        {
            if (_serviceProxy != null)
            {
                DynamicMethodUtils.InitOnceGetterDelegate(
                    ref _serviceInterfaceTypeGetter, _serviceProxy, "ServiceInterfaceType", bindingAttr:
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                return _serviceInterfaceTypeGetter.Call(_serviceProxy);
            }

            return null;
        }
    }
}
