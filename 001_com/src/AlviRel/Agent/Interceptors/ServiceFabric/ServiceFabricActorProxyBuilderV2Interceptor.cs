/*
 * Records which actor interface each proxy from the Service Fabric actor proxy builder serves, in
 * the shared ActorTypeMap keyed by the returned proxy object. MethodBegin does nothing and returns
 * null state. MethodEnd reads the builder's ProxyInterfaceType through a reflection getter that is
 * initialized once and kept in a static field.
 */
using System;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.util.collections;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    public class ServiceFabricActorProxyBuilderV2Interceptor : IInterceptor
    {
        public const String Name = "Azure Service Fabric Actor Proxy Builder";
        public string getName() { return Name; }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return null;
        }

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ServiceFabricActorProxyBuilderV2Interceptor");

        public static readonly ConcurrentReferenceHashMap<object, Type> ActorTypeMap = new com.alvirel.ee.agent.util.bounded.collections.BoundedConcurrentReferenceHashMap<object, Type>(16, 0.75f, 5000, null, null, null);

        private static bool _warnedInterfaceIsNull;
        private static DynamicMethodUtils.SafeGetterDelegate<Type, object> _proxyInterfaceTypeGetterv2;

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _proxyInterfaceTypeGetterv2, env.This, new[] { "ProxyInterfaceType" });
            var interfaceType = _proxyInterfaceTypeGetterv2.Call(env.This);
            if (interfaceType != null)
            {
                ActorTypeMap.put(env.Returnvalue, interfaceType);
            }
            else
            {
                // The first null interface is logged at Info and every later one at Debug, because
                // the flag is set only after the first log.
                Log.Log(_warnedInterfaceIsNull ? LogLevel.Debug : LogLevel.Info, "Resolved Service Fabric Actor interface is null");
                _warnedInterfaceIsNull = true;
            }
        }
    }
}
