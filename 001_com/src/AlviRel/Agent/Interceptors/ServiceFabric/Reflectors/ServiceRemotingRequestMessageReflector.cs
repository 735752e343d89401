/*
 * Takes a Service Fabric remoting v2 request message, pulls out its header object through the
 * message's header member in the constructor, and then works only on that header. MethodId is read
 * from the header through a getter delegate and cached per instance. AddHeader and
 * TryGetHeaderValue call the header's methods through MethodInfo objects resolved once from the V2
 * ServiceRemotingRequestMessageHeader type and kept in static fields. A failed lookup is
 * remembered through the inited flags, after which the header calls do nothing or report no value.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ServiceRemotingRequestMessageReflector
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.ServiceRemotingRequestMessageReflector");

        private static readonly object SyncLock = new object();
        /// <summary>
        /// The first null message passed to the constructor logs a warning and later ones log at
        /// debug level; in that case the header stays null.
        /// </summary>
        private static bool _warnedServiceRemotingRequestMessageHeadersIsNull;

        private static DynamicMethodUtils.SafeGetterDelegate<int, object> _methodIdGetter;

        private static bool _addHeaderMethodInfoInited;
        private static MethodInfo _addHeaderMethodInfo;
        private static bool _tryGetHeaderValueMethodInfoInited;
        private static MethodInfo _tryGetHeaderValueMethodInfo;

        /// <summary>
        /// Static, so the getter for the message's header member is built by the first constructor
        /// call and reused by every later one.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _headerGetter;

        private readonly object _serviceRemotingRequestMessageHeaders;

        private int? _methodId;

        public ServiceRemotingRequestMessageReflector(object serviceRemotingRequestMessage)
        {
            if (serviceRemotingRequestMessage == null)
            {
                Log.Log(_warnedServiceRemotingRequestMessageHeadersIsNull ? LogLevel.Debug : LogLevel.Warn,
                    "ServiceRemotingRequestMessageHeaders object is null, reflection would not work");
                _warnedServiceRemotingRequestMessageHeadersIsNull = true;
                return;
            }
            // Runs only for a non-null message; the header object read here is what every other
            // member of the class operates on.
            DynamicMethodUtils.InitOnceGetterDelegate(
                ref _headerGetter, serviceRemotingRequestMessage, "header",
                bindingAttr:
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            _serviceRemotingRequestMessageHeaders = _headerGetter.Call(serviceRemotingRequestMessage);
        }

        /// <summary>
        /// Read on first access and cached in the nullable field; a null header gives 0, which is
        /// cached as well.
        /// </summary>
        public int MethodId => _methodId ?? (_methodId = GetMethodId()) ?? 0;

        private static Type GetServiceRemotingRequestMessageHeadersType()
        {
            // Unlike the message headers reflector, only this one type name in the Remoting
            // assembly is tried.
            var serviceRemotingRequestMessageHeaders =
                // remoting v2
                Type.GetType("Microsoft.ServiceFabric.Services.Remoting.V2.ServiceRemotingRequestMessageHeader, Microsoft.ServiceFabric.Services.Remoting");

            if (serviceRemotingRequestMessageHeaders == null)
            {
                Log.Warn(
                    "Type Microsoft.ServiceFabric.Services.Remoting.V2.ServiceRemotingRequestMessageHeaders (2.8 Remoting v2) was not found");
            }

            return serviceRemotingRequestMessageHeaders;
        }

        public void AddHeader(string headerName, byte[] headerValue)
        {
            InitOnceAddHeaderMethodInfo();
            // Skipped when the method was not found; exceptions from the invoked method reach the
            // caller wrapped in a TargetInvocationException.
            _addHeaderMethodInfo?.Invoke(_serviceRemotingRequestMessageHeaders, new object[] { headerName, headerValue });
        }

        public bool TryGetHeaderValue(string headerName, out byte[] headerValue)
        {
            InitOnceTryGetHeaderValueMethodInfo();
            if (_tryGetHeaderValueMethodInfo != null)
            {
                // The second array slot stands for the out parameter; Invoke fills it with the
                // method's out value, which is read back as the byte array below.
                var args = new object[] { headerName, null };
                bool action = (bool)_tryGetHeaderValueMethodInfo.Invoke(_serviceRemotingRequestMessageHeaders, args);

                headerValue = (byte[])args[1];
                return action;
            }

            headerValue = null;
            return false;
        }

        private static void InitOnceAddHeaderMethodInfo()
        {
            // Racing threads may each resolve the method; the lock stores the MethodInfo and the
            // flag together, and any thread's result is equivalent.
            if (!_addHeaderMethodInfoInited)
            {
                MethodInfo newAddHeaderMethod = null;
                var serviceRemotingRequestMessageHeadersType = GetServiceRemotingRequestMessageHeadersType();
                if (serviceRemotingRequestMessageHeadersType != null)
                {
                    newAddHeaderMethod = serviceRemotingRequestMessageHeadersType.GetMethod("AddHeader",
                        new[] { typeof(string), typeof(byte[]) });
                    if (newAddHeaderMethod == null)
                    {
                        Log.Warn("Method Microsoft.ServiceFabric.Services.Remoting.V2.ServiceRemotingRequestMessageHeaders::AddHeader(string, byte[]) (2.8 Remoting v2) was not found");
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
                var serviceRemotingMessageHeadersType = GetServiceRemotingRequestMessageHeadersType();
                if (serviceRemotingMessageHeadersType != null)
                {
                    // byte[] by reference matches the out parameter in the signature lookup.
                    newTryGetHeaderValueMethod = serviceRemotingMessageHeadersType.GetMethod("TryGetHeaderValue",
                        new[] { typeof(string), typeof(byte[]).MakeByRefType() });
                    if (newTryGetHeaderValueMethod == null)
                    {
                        Log.Warn(
                            "Method Microsoft.ServiceFabric.Services.Remoting.V2.ServiceRemotingRequestMessageHeaders::TryGetHeaderValue(string,byte[]&) (2.8 Remoting v2) was not found");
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
            if (_serviceRemotingRequestMessageHeaders != null)
            {
                // The static MethodId getter is filled on first use and then reused for the
                // headers of all instances.
                DynamicMethodUtils.InitOnceGetterDelegate(
                    ref _methodIdGetter,
                    _serviceRemotingRequestMessageHeaders, "MethodId",
                    bindingAttr:
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static
                );

                return _methodIdGetter.Call(_serviceRemotingRequestMessageHeaders);
            }

            return 0;
        }
    }
}
