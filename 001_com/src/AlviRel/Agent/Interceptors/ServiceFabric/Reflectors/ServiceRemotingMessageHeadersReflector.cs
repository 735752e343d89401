/*
 * Wraps a Service Fabric remoting message headers object that is seen only as an object, reading
 * its MethodId and calling its AddHeader and TryGetHeaderValue methods by reflection. MethodId
 * goes through a getter delegate. The two methods are resolved once into static MethodInfo fields,
 * each guarded by its own inited flag, so a failed lookup is remembered and not repeated. The
 * headers type is found by trying three type names in turn; a missing type or method turns the
 * header calls into no-ops that report nothing found.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceRemotingMessageHeadersReflector
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.ServiceRemotingMessageHeadersReflector");

        private static readonly object SyncLock = new object();
        private static bool _warnedServiceRemotingMessageHeadersIsNull;

        private static DynamicMethodUtils.SafeGetterDelegate<int, object> _methodIdGetter;

        /// <summary>
        /// Set together with the MethodInfo under the lock; once true, a null MethodInfo means the
        /// method was not found, and it is not searched for again.
        /// </summary>
        private static bool _addHeaderMethodInfoInited;
        private static MethodInfo _addHeaderMethodInfo;
        private static bool _tryGetHeaderValueMethodInfoInited;
        private static MethodInfo _tryGetHeaderValueMethodInfo;

        private readonly object _serviceRemotingMessageHeaders;

        /// <summary>
        /// Holds the method id once read, so the getter runs at most once per instance.
        /// </summary>
        private int? _methodId;

        public ServiceRemotingMessageHeadersReflector(object serviceRemotingMessageHeaders)
        {
            if (serviceRemotingMessageHeaders == null)
            {
                Log.Log(_warnedServiceRemotingMessageHeadersIsNull ? LogLevel.Debug : LogLevel.Warn,
                    "ServiceRemotingMessageHeaders object is null, reflection would not work");
                _warnedServiceRemotingMessageHeadersIsNull = true;
                return;
            }

            _serviceRemotingMessageHeaders = serviceRemotingMessageHeaders;
        }

        /// <summary>
        /// The id is read on the first access and cached; a null wrapped object gives 0, which is
        /// cached too.
        /// </summary>
        public int MethodId => _methodId ?? (_methodId = GetMethodId()) ?? 0;

        /// <summary>
        /// Called separately by both init methods, so when the type is missing this warning can
        /// appear once for each.
        /// </summary>
        private static Type GetServiceRemotingMessageHeadersType()
        {
            var serviceRemotingMessageHeaders = 
                // remoting v1 or earlier
                Type.GetType("Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders, Microsoft.ServiceFabric.Services")
                // remoting v2
                ?? Type.GetType("Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders, Microsoft.ServiceFabric.Services.Remoting")
                // remoting v2.1
                ?? Type.GetType("Microsoft.ServiceFabric.Services.Remoting.V1.ServiceRemotingMessageHeaders, Microsoft.ServiceFabric.Services.Remoting");

            if (serviceRemotingMessageHeaders == null)
            {
                Log.Warn(
                    "Type Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders (Before 2.8) or Type Microsoft.ServiceFabric.Services.Remoting.V1.ServiceRemotingMessageHeaders (2.8 Remoting v1) was not found ");
            }

            return serviceRemotingMessageHeaders;
        }

        public void AddHeader(string headerName, byte[] headerValue)
        {
            InitOnceAddHeaderMethodInfo();
            // The call is skipped when the method was not found; exceptions thrown by the invoked
            // method are not caught here and reach the caller wrapped in a
            // TargetInvocationException.
            _addHeaderMethodInfo?.Invoke(_serviceRemotingMessageHeaders, new object[] { headerName, headerValue });
        }

        public bool TryGetHeaderValue(string headerName, out byte[] headerValue)
        {
            InitOnceTryGetHeaderValueMethodInfo();
            if (_tryGetHeaderValueMethodInfo != null)
            {
                // The second slot of the argument array stands for the by-ref parameter; Invoke
                // writes the method's out value back into that slot, which is read after the call.
                var args = new object[] { headerName, null };
                bool action = (bool)_tryGetHeaderValueMethodInfo.Invoke(_serviceRemotingMessageHeaders, args);

                headerValue = (byte[])args[1];
                return action;
            }

            // Without the method, the call reports no header and a null value.
            headerValue = null;
            return false;
        }

        private static void InitOnceAddHeaderMethodInfo()
        {
            // Threads racing past this flag each resolve the method; the lock keeps the MethodInfo
            // and the flag stored together, and each thread stores an equivalent result.
            if (!_addHeaderMethodInfoInited)
            {
                MethodInfo newAddHeaderMethod = null;
                var serviceRemotingMessageHeadersType = GetServiceRemotingMessageHeadersType();
                if (serviceRemotingMessageHeadersType != null)
                {
                    newAddHeaderMethod = serviceRemotingMessageHeadersType.GetMethod("AddHeader",
                        new[] {typeof(string), typeof(byte[])});
                    if (newAddHeaderMethod == null)
                    {
                        Log.Warn(
                            "Method Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders::AddHeader(string,byte[]) (Before 2.8)" +
                            " or Method Microsoft.ServiceFabric.Services.Remoting.V1.ServiceRemotingMessageHeaders::AddHeader(string,byte[]) (2.8 Remoting v1)" + 
                            " was not found");
                    }
                }

                lock (SyncLock)
                {
                    _addHeaderMethodInfo = newAddHeaderMethod;
                    _addHeaderMethodInfoInited = true;
                }
            }
        }

        private static void InitOnceTryGetHeaderValueMethodInfo()
        {
            if (!_tryGetHeaderValueMethodInfoInited)
            {
                MethodInfo newTryGetHeaderValueMethod = null;
                var serviceRemotingMessageHeadersType = GetServiceRemotingMessageHeadersType();
                if (serviceRemotingMessageHeadersType != null)
                {
                    // The second parameter type is byte[] by reference, matching a byte[] out
                    // parameter; a plain byte[] would not match the signature.
                    newTryGetHeaderValueMethod = serviceRemotingMessageHeadersType.GetMethod("TryGetHeaderValue",
                        new[] {typeof(string), typeof(byte[]).MakeByRefType()});
                    if (newTryGetHeaderValueMethod == null)
                    {
                        Log.Warn(
                            "Method Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders::TryGetHeaderValue(string,byte[]&) (Before 2.8)" +
                            " or Method Microsoft.ServiceFabric.Services.Remoting.V1.ServiceRemotingMessageHeaders::TryGetHeaderValue(string,byte[]&) (2.8 Remoting v1)" + 
                            " was not found");
                    }
                }

                lock (SyncLock)
                {
                    _tryGetHeaderValueMethodInfo = newTryGetHeaderValueMethod;
                    _tryGetHeaderValueMethodInfoInited = true;
                }
            }
        }

        private int GetMethodId()
        {
            if (_serviceRemotingMessageHeaders != null)
            {
                // The static getter is filled on first use and reused by every instance; the flags
                // allow MethodId to be public or non-public, instance or static.
                DynamicMethodUtils.InitOnceGetterDelegate(
                    ref _methodIdGetter, 
                    _serviceRemotingMessageHeaders, "MethodId", 
                    bindingAttr: 
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static
                    );

                return _methodIdGetter.Call(_serviceRemotingMessageHeaders);
            }

            return 0;
        }
    }
}
