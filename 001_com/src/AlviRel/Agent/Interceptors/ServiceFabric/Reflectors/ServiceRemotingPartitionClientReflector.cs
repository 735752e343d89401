/*
 * Reads the ServiceUri member of a runtime-typed remoting partition client through a getter
 * delegate kept in a static field, and caches the Uri on the instance.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceRemotingPartitionClientReflector
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.ServiceRemotingPartitionClientReflector");

        /// <summary>
        /// Shared across instances: only the first null client gets a warning, and later ones are
        /// logged at debug level.
        /// </summary>
        private static bool _warnedServiceRemotingPartitionClientIsNull;

        private static DynamicMethodUtils.SafeGetterDelegate<Uri, object> _serviceUriGetter;

        private readonly object _serviceRemotingPartitionClient;

        private Uri _serviceUri;

        public ServiceRemotingPartitionClientReflector(object serviceRemotingPartitionClient)
        {
            if (serviceRemotingPartitionClient == null)
            {
                Log.Log(_warnedServiceRemotingPartitionClientIsNull ? LogLevel.Debug : LogLevel.Warn,
                    "ServiceRemotingPartitionClient object is null, reflection would not work");
                _warnedServiceRemotingPartitionClientIsNull = true;
                return;
            }

            _serviceRemotingPartitionClient = serviceRemotingPartitionClient;
        }

        /// <summary>
        /// Only a non-null Uri is cached, so a null result, including the one from a null wrapped
        /// client, triggers the lookup again on the next access.
        /// </summary>
        public Uri ServiceUri => _serviceUri ?? (_serviceUri = GetServiceUri());

        private Uri GetServiceUri()
        {
            if (_serviceRemotingPartitionClient != null)
            {
                // Passing the static field by ref lets the first call build the getter and every
                // later instance reuse it.
                DynamicMethodUtils.InitOnceGetterDelegate(
                    ref _serviceUriGetter, _serviceRemotingPartitionClient, "ServiceUri",
                    bindingAttr:
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                return _serviceUriGetter.Call(_serviceRemotingPartitionClient);
            }

            return null;
        }
    }
}
