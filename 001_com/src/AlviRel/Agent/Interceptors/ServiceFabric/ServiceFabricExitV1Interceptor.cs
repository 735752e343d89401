/*
 * Exit interceptor for v1 Service Fabric remoting; all of its behaviour comes from
 * AServiceFabricExitInterceptor, and IsV2Remoting is set to false.
 */
using AlviRel.Agent.Interceptors.ServiceFabric.Reflectors;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    internal class ServiceFabricExitV1Interceptor : AServiceFabricExitInterceptor
    {
        public const string Name = "Azure Service Fabric Exit";

        public override string getName() { return Name; }

        protected override bool IsV2Remoting { get; } = false;
    }
}
