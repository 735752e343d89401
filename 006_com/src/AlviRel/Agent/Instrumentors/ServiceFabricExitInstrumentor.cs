/*
 * Builds an instrumentation configuration for outgoing Service Fabric remoting calls. It registers
 * InvokeAsync-style methods on service proxies, actor proxies and three remoting partition client
 * types, plus CreateActorProxy on the actor proxy generator. Each registered method is tied to an
 * interceptor name through a MethodTransformation, except the proxy generator's, which passes the
 * name string straight to MethodMatch. The constructor assigns Instrumentation first and then adds
 * each type in turn, so all the work happens at construction.
 */
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class ServiceFabricExitInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public ServiceFabricExitInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            // Both service proxy signatures share one interceptor name, so the byte-array form and
            // the V2 response form report through the same interceptor.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.MicrosoftServiceFabricServicesRemotingClientServiceProxy,
                new Conf.MethodMatch(WellKnownMethodSignatures.TaskInvokeAsyncToByte, new Conf.MethodTransformation("Azure Service Fabric Exit Method Name")),
                new Conf.MethodMatch(WellKnownMethodSignatures.TaskInvokeAsyncImplV2ToResponse, new Conf.MethodTransformation("Azure Service Fabric Exit Method Name")));

            // For actor proxies, the byte-array signature keeps the plain name. Both V2
            // signatures, with and without the service name, go to the name ending in "v2".
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.MicrosoftServiceFabricActorsClientActorProxy,
               new Conf.MethodMatch(WellKnownMethodSignatures.TaskInvokeAsyncToByte, new Conf.MethodTransformation("Service Fabric Actor Exit Method Name")),
               new Conf.MethodMatch(WellKnownMethodSignatures.TaskInvokeAsyncImplV2ToResponse, new Conf.MethodTransformation("Service Fabric Actor Exit Method Name v2")),
               new Conf.MethodMatch(WellKnownMethodSignatures.TaskInvokeAsyncImplV2ToResponseWithServiceName, new Conf.MethodTransformation("Service Fabric Actor Exit Method Name v2")));

            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.MicrosoftServiceFabricActorsRemotingV2BuilderActorProxyGenerator,
              new Conf.MethodMatch(WellKnownMethodSignatures.CreateActorProxy, "Azure Service Fabric Actor Proxy Builder"));

            // These two literal signatures differ only in the namespace of
            // ServiceRemotingMessageHeaders (Remoting versus Remoting.V1), so each one matches
            // only on its own partition client type.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.MicrosoftServiceFabricServicesRemotingClientServiceRemotingPartitionClient,
              new Conf.MethodMatch("System.Threading.Tasks.Task`1<System.Byte[]> InvokeAsync(Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders,System.Byte[],System.Threading.CancellationToken)", new Conf.MethodTransformation("Azure Service Fabric Exit")));

            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.MicrosoftServiceFabricServicesRemotingV1ClientServiceRemotingPartitionClient,
              new Conf.MethodMatch("System.Threading.Tasks.Task`1<System.Byte[]> InvokeAsync(Microsoft.ServiceFabric.Services.Remoting.V1.ServiceRemotingMessageHeaders,System.Byte[],System.Threading.CancellationToken)", new Conf.MethodTransformation("Azure Service Fabric Exit")));

            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.MicrosoftServiceFabricServicesRemotingV2ClientServiceRemotingPartitionClient,
              new Conf.MethodMatch(WellKnownMethodSignatures.TaskInvokeAsyncToResponse, new Conf.MethodTransformation("Azure Service Fabric Exit v2")),
              new Conf.MethodMatch(WellKnownMethodSignatures.TaskInvokeAsyncToResponseWithServiceName, new Conf.MethodTransformation("Azure Service Fabric Exit v2")));
        }
    }
}
