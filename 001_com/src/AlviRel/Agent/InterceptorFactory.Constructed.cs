using System;
using AlviRel.Agent.Instrumentors;
using AlviRel.Agent.Interceptors;
using AlviRel.Agent.Interceptors.CosmosDb;
using AlviRel.Agent.Interceptors.Grpc;
using AlviRel.Agent.Interceptors.RCE;
using AlviRel.Agent.Services;
using AlviRel.Agent.Services.Events;
using AlviRel.Agent.Services.Metadata;
using AlviRel.Utils.Reflection;
using com.alvirel.ee.agent.appagent.kernel;

namespace AlviRel.Agent
{
    /// <summary>
    /// The interceptors whose constructors take what Activator cannot give: the ASP.NET Core ones
    /// come from their factory, which picks them by the framework version of the invoked object
    /// and may hand out none, and the process start interceptor gets its advisor from the
    /// SecureApp service.
    /// </summary>
    public partial class InterceptorFactory
    {
        private readonly AspDotNetCoreInterceptorFactory _aspDotNetCoreFactory = new AspDotNetCoreInterceptorFactory();

        partial void Construct(Type type, ref IInterceptor interceptor, ref bool perCall)
        {
            perCall = true;
            try
            {
                if (type == typeof(AspDotNetCoreInterceptor))
                {
                    interceptor = _aspDotNetCoreFactory.CreateAspDotNetCoreV1Interceptor();
                }
                else if (type == typeof(AspDotNetCoreRequestServicesContainerMiddlewareInterceptor))
                {
                    interceptor = _aspDotNetCoreFactory.CreateMiddlewareInvokeInterceptor();
                }
                else if (type == typeof(AspDotNetCoreRouterMiddlewareCaptureInterceptor))
                {
                    interceptor = _aspDotNetCoreFactory.CreateRouterMiddlewareCaptureInterceptor();
                }
                else if (type == typeof(AspDotNetCoreUsePathBaseMiddlewareCaptureInterceptor))
                {
                    interceptor = _aspDotNetCoreFactory.CreateUsePathBaseMiddlewareCaptureInterceptor();
                }
                else if (type == typeof(AspDotNetCoreHttpContextSetFeatureInterceptor))
                {
                    interceptor = _aspDotNetCoreFactory.CreateHttpContextSetFeatureInterceptor();
                }
                else if (type == typeof(AspDotNetCoreResourceInvokerInterceptor))
                {
                    interceptor = _aspDotNetCoreFactory.CreateResourceInvokerInterceptor();
                }
                else if (type == typeof(AspDotNetCoreHostingInterceptor))
                {
                    interceptor = _aspDotNetCoreFactory.CreateHostingInterceptor();
                }
                else
                {
                    perCall = false;
                    if (type == typeof(ProcessStartInterceptor))
                    {
                        interceptor = CreateProcessStartInterceptor();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warn(e, $"Could not create interceptor {type.FullName}");
                interceptor = null;
            }
        }

        /// <summary>
        /// The gRPC entries read what Grpc.Core (ServerRpcNew) or Grpc.AspNetCore (the call handler and its
        /// server call context) hands them; each Cosmos DB transformation has its detector, and account
        /// discovery (Connect) its collector of the account URI.
        /// </summary>
        partial void ConstructNamed(string name, ref IInterceptor interceptor)
        {
            switch (name)
            {
                case GrpcCoreEntryInstrumentor.GrpcCoreEntry:
                    interceptor = new GrpcEntryInterceptor(name, new GrpcCorePayloadGenerator(), new GrpcCoreCorrelationSetter());
                    break;
                case GrpcAspNetCoreEntryInstrumentor.GrpcAspNetCoreEntry:
                    interceptor = new GrpcEntryInterceptor(name, new GrpcAspNetCorePayloadGenerator(), new GrpcAspNetCoreCorrelationGetter());
                    break;
                case TransformationName.CosmosConnect:
                    interceptor = new CosmosDbExitInterceptor(new CosmosDbConnectBackendDetector(), new CosmosDbConnectExitCollector());
                    break;
                case TransformationName.CosmosDirect:
                    interceptor = new CosmosDbExitInterceptor(new CosmosDbDirectBackendDetector(), new CosmosDbExitCollector());
                    break;
                case TransformationName.CosmosGateway:
                    interceptor = new CosmosDbExitInterceptor(new CosmosDbGatewayBackendDetector(), new CosmosDbExitCollector());
                    break;
            }
        }

        /// <summary>
        /// None while the SecureApp service is not registered; a later call tries again.
        /// </summary>
        private static IInterceptor CreateProcessStartInterceptor()
        {
            var services = DotNetAgent.Services;
            var secureApp = services?.GetAgentService<ISecureAppService>();
            if (secureApp == null)
            {
                return null;
            }
            var metadata = new AgentMetadataExtractor(services.Configuration, services.TransactionMonitor);
            return new ProcessStartInterceptor(new ProcessEventAdvisor(secureApp.PolicyEngine, secureApp.RuntimeEventDispatcher, metadata, metadata));
        }
    }
}
