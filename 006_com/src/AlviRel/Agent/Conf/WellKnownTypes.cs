/*
 * Groups the type names as string constants with no logic. They cover WCF channels and
 * dispatchers, WCF routing, data services, Web API, SOAP clients, sockets, Service Fabric remoting
 * and TIBCO messaging.
 */
namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// Full names of the framework and library types the instrumentors match, in the profiler's
    /// form: "+" before a nested type and a backtick with the arity after a generic one.
    /// </summary>
    internal static class WellKnownTypes
    {
        public const string IChannelBinder = "System.ServiceModel.Channels.IChannelBinder";
        public const string IRequestChannel = "System.ServiceModel.Channels.IRequestChannel";
        public const string MicrosoftServiceFabricActorsClientActorProxy = "Microsoft.ServiceFabric.Actors.Client.ActorProxy";
        public const string MicrosoftServiceFabricActorsRemotingV2BuilderActorProxyGenerator = "Microsoft.ServiceFabric.Actors.Remoting.V2.Builder.ActorProxyGenerator";
        public const string MicrosoftServiceFabricServicesRemotingClientServiceProxy = "Microsoft.ServiceFabric.Services.Remoting.Client.ServiceProxy";
        /// <summary>
        /// The partition client appears under three namespaces (unversioned, V1 and V2), each a
        /// separate constant because the full name differs per namespace.
        /// </summary>
        public const string MicrosoftServiceFabricServicesRemotingClientServiceRemotingPartitionClient = "Microsoft.ServiceFabric.Services.Remoting.Client.ServiceRemotingPartitionClient";
        public const string MicrosoftServiceFabricServicesRemotingV1ClientServiceRemotingPartitionClient = "Microsoft.ServiceFabric.Services.Remoting.V1.Client.ServiceRemotingPartitionClient";
        public const string MicrosoftServiceFabricServicesRemotingV2ClientServiceRemotingPartitionClient = "Microsoft.ServiceFabric.Services.Remoting.V2.Client.ServiceRemotingPartitionClient";
        /// <summary>
        /// The nested OperationAsyncResult inside the one-parameter generic RoutingClientBase: the
        /// arity follows the outer type, then + and the nested name.
        /// </summary>
        public const string RouteOperationAsyncResult = "System.ServiceModel.Routing.RoutingClientBase`1+OperationAsyncResult";
        public const string SystemDataServicesClientDataServiceContext = "System.Data.Services.Client.DataServiceContext";
        public const string SystemDataServicesClientDataServiceRequest = "System.Data.Services.Client.DataServiceRequest";
        /// <summary>
        /// `1 marks DataService as generic with one type parameter; its type argument is not part
        /// of the name.
        /// </summary>
        public const string SystemDataServicesDataService = "System.Data.Services.DataService`1";
        /// <summary>
        /// BatchDataService is nested in that generic DataService, so the arity sits before the +.
        /// </summary>
        public const string SystemDataServicesDataServicesBatchDataService = "System.Data.Services.DataService`1+BatchDataService";
        public const string SystemNetContextAwareResult = "System.Net.ContextAwareResult";
        public const string SystemNetSocketsSocket = "System.Net.Sockets.Socket";
        public const string SystemServiceModelChannelsServiceChannelProxy = "System.ServiceModel.Channels.ServiceChannelProxy";
        public const string SystemServiceModelDispatcherAsyncMethodInvoker = "System.ServiceModel.Dispatcher.AsyncMethodInvoker";
        public const string SystemServiceModelDispatcherSyncMethodInvoker = "System.ServiceModel.Dispatcher.SyncMethodInvoker";
        public const string SystemServiceModelDispatcherTaskMethodInvoker = "System.ServiceModel.Dispatcher.TaskMethodInvoker";
        /// <summary>
        /// A plain class name with no nesting or generic marks.
        /// </summary>
        public const string SystemWebHttpApiController = "System.Web.Http.ApiController";
        public const string SystemWebServicesProtocolsSoapHttpClientProtocol = "System.Web.Services.Protocols.SoapHttpClientProtocol";
        /// <summary>
        /// The TIBCO constants keep underscores in their C# names, unlike the rest; their values
        /// follow the same full-name form.
        /// </summary>
        public const string TIBCO_EMS_MessageConsumer = "TIBCO.EMS.MessageConsumer";
        public const string TIBCO_EMS_MessageProducer = "TIBCO.EMS.MessageProducer";
        public const string TIBCO_RV_Listener = "TIBCO.Rendezvous.Listener";
        public const string TIBCO_RV_Transport = "TIBCO.Rendezvous.Transport";
    }
}
