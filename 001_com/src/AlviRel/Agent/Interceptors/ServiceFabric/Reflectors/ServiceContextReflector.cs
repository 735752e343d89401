/*
 * Reads the service URI from a runtime-typed context object by following its Context member and
 * then ServiceName, and caches the result as a string on the instance.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceContextReflector
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.ServiceRemotingDispatcherReflector");

        private static bool _warnedServiceContextIsNull;

        private readonly object _serviceContext;

        private static DynamicMethodUtils.SafeGetterDelegate<Uri, object> _serviceUriGetter;

        private string _uri;

        public ServiceContextReflector(object serviceContext)
        {
            if (serviceContext == null)
            {
                Log.Log(_warnedServiceContextIsNull ? LogLevel.Debug : LogLevel.Warn,
                    "ServiceContext object is null, reflection would not work");
                _warnedServiceContextIsNull = true;
                return;
            }

            _serviceContext = serviceContext;
        }

        /// <summary>
        /// A missing URI is stored as an empty string, which is non-null, so the reflective lookup
        /// runs at most once per instance; a null wrapped object therefore yields an empty string.
        /// </summary>
        public string ServiceUri => _uri ?? (_uri = GetServiceUri()?.ToString() ?? string.Empty);

        private Uri GetServiceUri()
        {
            if (_serviceContext != null)
            {
                // The member path is given as an array: Context first, then ServiceName on
                // whatever Context returns.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _serviceUriGetter, _serviceContext,
                    new[] {"Context", "ServiceName"},
                    bindingAttr:
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                return _serviceUriGetter.Call(_serviceContext);
            }

            return null;
        }
    }
}
