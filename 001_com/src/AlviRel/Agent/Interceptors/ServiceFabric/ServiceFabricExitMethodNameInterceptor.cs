using AlviRel.Agent.Interceptors.ServiceFabric.Reflectors;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    /// <summary>
    /// Records the proxy interface and method id of a service call for the exit interceptor that
    /// runs inside it.
    /// </summary>
    internal class ServiceFabricExitMethodNameInterceptor : IInterceptor
    {
        public class ServiceTypeInfo
        {
            public readonly System.Type ServiceType;
            public readonly bool IsActor;
            public readonly int MethodId;

            public ServiceTypeInfo(System.Type serviceType, bool isActor, int methodId)
            {
                ServiceType = serviceType;
                IsActor = isActor;
                MethodId = methodId;
            }
        }

        /// <summary>
        /// a stack is not required for exit method name interceptors since the caller and the callee are same
        /// we always begin with method name interceptor and then the outer interceptor (remoting/communication object async)
        /// </summary>
        [System.ThreadStatic]
        internal static ServiceTypeInfo ServiceType;
        public const string Name = "Azure Service Fabric Exit Method Name";

        public string getName() { return Name; }

        public object MethodBegin(MethodExecutionEnv env)
        {
            var serviceProxyType = new ServiceProxyReflector(env.This).ServiceInterfaceType;
            // Parameter 1 is taken as the method id; false marks a plain service, not an actor.
            ServiceType = new ServiceTypeInfo(serviceProxyType, false, (int)env.ParameterValues[1]);
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Cleared on exit so a later call on this thread cannot reuse stale data.
            ServiceType = null;
        }
    }
}
