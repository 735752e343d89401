/*
 * Reads, through reflection, the interface type behind a Service Fabric ActorProxy object. The
 * getter delegate is static, so it is shared by every instance and built on first use from the
 * ActorProxy type and the member path given by the two names. Each instance then caches the type
 * it obtained.
 */
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using System;
using System.Reflection;

namespace AlviRel.Agent.Interceptors.ServiceFabric.Reflectors
{
    internal class ActorProxyReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ActorProxyReflector");
        private static bool _warnedActorProxyIsNull;
        private readonly object _serviceProxy;
        private static DynamicMethodUtils.SafeGetterDelegate<Type, object> _proxyInterfaceTypeGetter;
        private Type _proxyInterfaceType;

        public ActorProxyReflector(object serviceProxy)
        {
            // A null proxy is logged at Warn the first time across all instances and at Debug
            // afterwards; such an instance then reports a null interface type.
            if(serviceProxy == null)
            {
                Log.Log(_warnedActorProxyIsNull ? LogLevel.Debug : LogLevel.Warn, "ServiceProxy object is null, reflection would not work");
                _warnedActorProxyIsNull = true;
                return;
            }
            _serviceProxy = serviceProxy;
        }

        public Type ProxyInterfaceType
        {
            get
            {
                // A null result is not cached, so every later access repeats the lookup.
                return _proxyInterfaceType ?? (_proxyInterfaceType = GetProxyInterfaceType());
            }
        }

        private Type GetProxyInterfaceType()
        {
            if(_serviceProxy != null)
            {
                // Only reached with a non-null proxy; the member names are passed as they stand,
                // and both instance and static, public and non-public members are searched.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _proxyInterfaceTypeGetter, Type.GetType("Microsoft.ServiceFabric.Actors.Client.ActorProxy, Microsoft.ServiceFabric.Actors"), new[] { "proxyGeneratorWith", "ProxyInterfaceType" }, false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                return _proxyInterfaceTypeGetter.Call(_serviceProxy);
            }
            return null;
        }
    }
}
