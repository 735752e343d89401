/*
 * Does the same for v2 actor proxies, but it takes the interface type from the map kept by
 * ServiceFabricActorProxyBuilderV2Interceptor, keyed by the proxy object, instead of reflecting on
 * the proxy.
 */
using AlviRel.Agent.Interceptors.ServiceFabric.Reflectors;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    internal class ServicesActorExitMethodNameV2Interceptor : IInterceptor
    {
        public const string Name = "Service Fabric Actor Exit Method Name v2";

        public string getName() { return Name; }

        public object MethodBegin(MethodExecutionEnv env)
        {
            string methodName = env.MethodName;

            var actorProxyInterfaceType = ServiceFabricActorProxyBuilderV2Interceptor.ActorTypeMap.get(env.This);
            // The method id must be a boxed int in the second argument, or the cast throws.
            ServiceFabricExitMethodNameInterceptor.ServiceType = new ServiceFabricExitMethodNameInterceptor.ServiceTypeInfo(actorProxyInterfaceType, true, (int)env.ParameterValues[1]);
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Clearing the slot on end stops a later call on this thread from picking up this
            // call's interface type and method id.
            ServiceFabricExitMethodNameInterceptor.ServiceType = null;
        }
    }
}
