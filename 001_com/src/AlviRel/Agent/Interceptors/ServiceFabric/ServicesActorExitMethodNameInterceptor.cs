/*
 * Records which actor interface and method id an outgoing actor proxy call belongs to, in the
 * thread-static slot shared with ServiceFabricExitMethodNameInterceptor, and clears the slot when
 * the call ends.
 */
using AlviRel.Agent.Interceptors.ServiceFabric.Reflectors;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    internal class ServicesActorExitMethodNameInterceptor : IInterceptor
    {
        public const string Name = "Service Fabric Actor Exit Method Name";

        public string getName() { return Name; }

        public object MethodBegin(MethodExecutionEnv env)
        {
            string methodName = env.MethodName;

            var actorProxyInterfaceType = new ActorProxyReflector(env.This).ProxyInterfaceType;
            // The cast requires the second argument to be a boxed int; the interface type comes
            // from ActorProxyReflector and is null when the proxy was null.
            ServiceFabricExitMethodNameInterceptor.ServiceType = new ServiceFabricExitMethodNameInterceptor.ServiceTypeInfo(actorProxyInterfaceType, true, (int)env.ParameterValues[1]);
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Clearing the slot keeps a later call on this thread from reading stale type
            // information.
            ServiceFabricExitMethodNameInterceptor.ServiceType = null;
        }
    }
}
