/*
 * Collects string constants naming transformations for MongoDB, Cosmos DB, Azure Service Fabric,
 * Azure Service Bus, NServiceBus and Kafka. Being const, each value is compiled into every
 * assembly that references it, so a changed value takes effect there only after those assemblies
 * are rebuilt. Compared with == or string.Equals without options, strings match ordinally, so any
 * text matched against these must agree in case and spacing.
 */
using System;

namespace AlviRel.Utils.Reflection
{
    internal static class TransformationName
    {
        /// <summary>
        /// The sync names pair General and Specific, each also with a Query form, followed by
        /// Filtered and Filtered Parameterized.
        /// </summary>
        public const string MongoSyncGeneralQuery = "MongoDB Sync General Query";
        public const string MongoSyncSpecificQuery = "MongoDB Sync Specific Query";
        public const string MongoSyncGeneral = "MongoDB Sync General";
        public const string MongoSyncSpecific = "MongoDB Sync Specific";
        public const string MongoSyncFiltered = "MongoDB Sync Filtered";
        public const string MongoSyncFilteredParameterized = "MongoDB Sync Filtered Parameterized";

        public const string MongoChannelSync = "MongoDB Channel Sync";
        public const string MongoChannelAsync = "MongoDB Channel Async";

        /// <summary>
        /// Versioned values add v2.5.0 at the end, so each unversioned value is a prefix of its
        /// versioned one, and a starts-with match on it would hit both.
        /// </summary>
        public const string MongoChannelCommandSync = "MongoDB Channel Command Sync";
        public const string MongoChannelCommandSyncV250 = "MongoDB Channel Command Sync v2.5.0";
        public const string MongoChannelCommandAsync = "MongoDB Channel Command Async";
        public const string MongoChannelCommandAsyncV250 = "MongoDB Channel Command Async v2.5.0";

        public const string MongoChannelInsertSync = "MongoDB Channel Insert Sync";
        public const string MongoChannelInsertAsync = "MongoDB Channel Insert Async";

        public const string MongoChannelUpdateSync = "MongoDB Channel Update Sync";
        public const string MongoChannelUpdateAsync = "MongoDB Channel Update Async";

        public const string CosmosDirect = "CosmosDB Direct";
        public const string CosmosGateway = "CosmosDB Gateway";
        public const string CosmosConnect = "CosmosDB Connect";

        public const string ServiceFabricEntry = "Azure Service Fabric Entry";
        /// <summary>
        /// The V1 value carries no version, while the V2 value ends in v2.
        /// </summary>
        public const string ServiceFabricExitV1 = "Azure Service Fabric Exit";
        public const string ServiceFabricExitV2 = "Azure Service Fabric Exit v2";

        /// <summary>
        /// This value has no v2 ending, though the constant name ends in V2.
        /// </summary>
        public const string ServiceFabricActorProxyBuilderV2 = "Azure Service Fabric Actor Proxy Builder";

        public const string ServiceFabricExitMethodName = "Azure Service Fabric Exit Method Name";
        /// <summary>
        /// Both actor values start with Service Fabric, without the Azure prefix of the value
        /// above, and differ from each other only by the v2 ending.
        /// </summary>
        public const string ServiceFabricActorExitMethodName = "Service Fabric Actor Exit Method Name";
        public const string ServiceFabricActorExitMethodNameV2 = "Service Fabric Actor Exit Method Name v2";
        public const string ServiceBusMessageSenderSendAsync =
            "Microsoft Azure Service Bus Core MessageSender Exit SendAsync";
        public const string ServiceBusMessageSenderScheduleMessageAsync =
            "Microsoft Azure Service Bus Core MessageSender Exit ScheduleMessageAsync";
        public const string ServiceBusMessageReceivePumpMessageDispatch =
            "Microsoft Azure Service Bus Core MessageReceivePump Entry MessageDispatchTask";
        public const string ServiceBusMessageReceivePumpRaiseExceptionReceived =
            "Microsoft Azure Service Bus Core MessageReceivePump Exception Handling RaiseExceptionReceived";

        /// <summary>
        /// These values start with Azure Messaging Service Bus, unlike the Microsoft Azure Service
        /// Bus Core values above.
        /// </summary>
        public const string AzureMessagingServiceBusExitCancelSchedule = "Azure Messaging Service Bus Exit Cancel Schedule";
        public const string AzureMessagingServiceBusExitSchedule = "Azure Messaging Service Bus Exit Schedule";
        public const string AzureMessagingServiceBusExitSend = "Azure Messaging Service Bus Exit Send";
        public const string AzureMessagingServiceBusExitSendBatch = "Azure Messaging Service Bus Exit Send Batch";

        public const string AzureMessagingServiceBusReceiverManagerEntry = "Azure Messaging Service Bus ReceiverManager Entry";
        public const string AzureMessagingServiceBusReceiverManagerException = "Azure Messaging Service Bus ReceiverManager Exception";
        public const string AzureMessagingServiceBusReceiverEntry = "Azure Messaging Service Bus Receiver Entry";

        public const string NServiceBusV6Exit = "NServiceBus v6 Exit";
        public const string NServiceBusV6LearningTransportExit = "NServiceBus v6 LearningTransport Exit";
        public const string NServiceBusV6Entry = "NServiceBus v6 Entry";

        public const string KafkaProducerExitProduce = "Kafka Producer Exit Produce";
        /// <summary>
        /// This value adds Async after Producer, so it does not share the Kafka Producer Exit
        /// prefix with the plain Produce value.
        /// </summary>
        public const string KafkaProducerExitProduceAsync = "Kafka Producer Async Exit ProduceAsync";
        public const string KafkaConsumerEntryConsume = "Kafka Consumer Entry Consume";
    }
}
