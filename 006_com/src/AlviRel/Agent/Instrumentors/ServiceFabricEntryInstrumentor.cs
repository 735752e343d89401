/*
 * Hooks server-side request dispatch in Service Fabric remoting for three dispatcher types. The
 * unversioned and V1 ServiceRemotingDispatcher both have a RequestResponseAsync that takes a
 * request context, message headers and a byte array. The V2 ServiceRemotingMessageDispatcher has a
 * HandleRequestResponseAsync that takes a request message object. Each type is registered twice,
 * once with IsClass and once with IsSubClass, giving six registrations that all use the same
 * interceptor name literal and ControlFlowChoice.Last.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class ServiceFabricEntryInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public ServiceFabricEntryInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // The IsClass registration of the unversioned dispatcher. Its parameter types come
            // from the Remoting.Runtime and Remoting namespaces, with no version segment.
            Instrumentation.AddClassToInstrument("Microsoft.ServiceFabric.Services.Remoting.Runtime.ServiceRemotingDispatcher", ClassMatchType.IsClass, new MethodMatch[] {
                new MethodMatch(
                    "System.Threading.Tasks.Task`1<System.Byte[]> RequestResponseAsync(Microsoft.ServiceFabric.Services.Remoting.Runtime.IServiceRemotingRequestContext,Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders,System.Byte[])",
                    new MethodTransformation("Azure Service Fabric Entry", (int)ControlFlowChoice.Last))
            });
            // The IsSubClass twin repeats the identical signature, so types derived from the
            // dispatcher are covered as well as the named class. Each registration builds its own
            // transformation object.
            Instrumentation.AddClassToInstrument("Microsoft.ServiceFabric.Services.Remoting.Runtime.ServiceRemotingDispatcher", ClassMatchType.IsSubClass, new MethodMatch[] {
                new MethodMatch(
                    "System.Threading.Tasks.Task`1<System.Byte[]> RequestResponseAsync(Microsoft.ServiceFabric.Services.Remoting.Runtime.IServiceRemotingRequestContext,Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders,System.Byte[])",
                    new MethodTransformation("Azure Service Fabric Entry", (int)ControlFlowChoice.Last))
            });

            // The V1 pair differs from the unversioned pair only by the V1 segment in the class
            // name and in both header and context parameter types, so it needs its own signature
            // string.
            Instrumentation.AddClassToInstrument("Microsoft.ServiceFabric.Services.Remoting.V1.Runtime.ServiceRemotingDispatcher", ClassMatchType.IsClass, new MethodMatch[] {
                new MethodMatch(
                    "System.Threading.Tasks.Task`1<System.Byte[]> RequestResponseAsync(Microsoft.ServiceFabric.Services.Remoting.V1.Runtime.IServiceRemotingRequestContext,Microsoft.ServiceFabric.Services.Remoting.V1.ServiceRemotingMessageHeaders,System.Byte[])",
                    new MethodTransformation("Azure Service Fabric Entry", (int)ControlFlowChoice.Last))
            });
            // IsSubClass counterpart of the V1 registration, with the same V1 signature.
            Instrumentation.AddClassToInstrument("Microsoft.ServiceFabric.Services.Remoting.V1.Runtime.ServiceRemotingDispatcher", ClassMatchType.IsSubClass, new MethodMatch[] {
                new MethodMatch(
                    "System.Threading.Tasks.Task`1<System.Byte[]> RequestResponseAsync(Microsoft.ServiceFabric.Services.Remoting.V1.Runtime.IServiceRemotingRequestContext,Microsoft.ServiceFabric.Services.Remoting.V1.ServiceRemotingMessageHeaders,System.Byte[])",
                    new MethodTransformation("Azure Service Fabric Entry", (int)ControlFlowChoice.Last))
            });
            
            // V2 uses a different class, a different method name and only two parameters. Its Task
            // result is IServiceRemotingResponseMessage rather than a byte array.
            Instrumentation.AddClassToInstrument("Microsoft.ServiceFabric.Services.Remoting.V2.Runtime.ServiceRemotingMessageDispatcher", ClassMatchType.IsClass, new MethodMatch[] {
                new MethodMatch(
                    "System.Threading.Tasks.Task`1<Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingResponseMessage> HandleRequestResponseAsync(Microsoft.ServiceFabric.Services.Remoting.V2.Runtime.IServiceRemotingRequestContext,Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingRequestMessage)",
                    new MethodTransformation("Azure Service Fabric Entry", (int)ControlFlowChoice.Last))
            });
            // IsSubClass counterpart of the V2 registration, so derived V2 dispatchers share the
            // same entry interceptor.
            Instrumentation.AddClassToInstrument("Microsoft.ServiceFabric.Services.Remoting.V2.Runtime.ServiceRemotingMessageDispatcher", ClassMatchType.IsSubClass, new MethodMatch[] {
                new MethodMatch(
                    "System.Threading.Tasks.Task`1<Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingResponseMessage> HandleRequestResponseAsync(Microsoft.ServiceFabric.Services.Remoting.V2.Runtime.IServiceRemotingRequestContext,Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingRequestMessage)",
                    new MethodTransformation("Azure Service Fabric Entry", (int)ControlFlowChoice.Last))
            });
        }
    }
}
