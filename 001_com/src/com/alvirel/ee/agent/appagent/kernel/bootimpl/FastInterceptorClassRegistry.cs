/*
 * Assigns each named interceptor kind a small integer id taken from its position in one enum,
 * starting at zero. Callers get an id either by passing an enum member to the general conversion
 * method or by calling a parameterless accessor, which forwards one fixed member to that same
 * conversion. No state is kept, so each id depends only on where its member sits in the
 * declaration list.
 */
namespace com.alvirel.ee.agent.appagent.kernel.bootimpl
{
    /// <summary>
    /// Holds only static members, so it is used without creating an instance.
    /// </summary>
    public class FastInterceptorClassRegistry
    {
        /// <summary>
        /// Members have no explicit values, so C# numbers them 0, 1, 2 and so on in declaration
        /// order. Adding, removing or reordering a member shifts the id of every member after it,
        /// and any stored or compared int would then name a different interceptor. New members are
        /// therefore safest appended at the end.
        /// </summary>
        public enum Id
        {
            /// <summary>
            /// First member, so its id is 0; the next member gets 1.
            /// </summary>
            HttpErrorCodeInterceptor,
            PojoDgInterceptor,
            InfoPointInterceptor,
            CustomExitPointInterceptor,
            DumpStackInterceptor,
            ActivityConsumerInProcessTransactionContinuationInterceptor,
            ActivityConsumerInterceptor,
            ActivityConsumerPOJOEntryPointInterceptor,
            ActivityConsumerReadInitInterceptor,
            ActivityConsumerReadStartInterceptor,
            ActivityLoopEntryInterceptor,
            ActivityMarkerInterceptor,
            ActivityProcessingLoopInterceptor,
            ActivityProducerInProcessCorrelationInterceptor,
            ActivityProducerInterceptor,
            ActivityProducerMultiExitInterceptor,
            ActivityProducerOutgoingCorrelationInterceptor,
            MongoDBSyncFilteredInterceptor,
            MongoDBSyncFilteredParameterizedInterceptor,
            MongoDBSyncGeneralInterceptor,
            MongoDBSyncSpecificInterceptor,
            MongoDBSyncGeneralQueryInterceptor,
            MongoDBSyncSpecificQueryInterceptor,
            /// <summary>
            /// Twenty-fourth member counting from one, so its id is 23.
            /// </summary>
            ETELatencyDemarcatorInterceptor,
            AzureBlobExitAsyncBeginInterceptor,
            HttpClientSendAsyncBeginExitInterceptor,
            HttpClientPrepareRequestMessageInterceptor,
            HTTPRequestBeginGetResponseInterceptor,
            HTTPRequestGetResponseAsyncInterceptor,
            AdoDotNetIAsyncResultBeginInterceptor,
            AdoDotNetTaskBeginInterceptor,
            WCFAsyncBeginExitInterceptor,
            MessagingAsyncReceiveBeginInterceptor,
            MicrosoftServiceBusExitAsyncBeginInterceptor,
            HTTPRequestExitInterceptor,
            AzureBlobExitInterceptor,
            MessagingSendInterceptor,
            MicrosoftServiceBusExitInterceptor,
            MicrosoftServiceBusQueueExitInterceptor,
            WCFExitInterceptor,
            ADOdotNetInterceptor,
            ADOdotNETConnectionInterceptor,
            AzureQueueSendInterceptor,
            ActiveMQSendInterceptor,
            RabbitMQExitInterceptor,
            NServiceBusExitInterceptor,
            TibcoEMSSendInterceptor,
            TibcoEMSReceiveInterceptor,
            TibcoRVSendInterceptor,
            IBMWMQExitInterceptor,
            IBMXMSReceiveExitInterceptor,
            IBMXMSExitInterceptor,
            SOAPExitInterceptor,
            WCFDSExitInterceptor,
            RemotingExitInterceptor,
            DirectorySearcherExitInterceptor,
            DirectoryServicesExitInterceptor,
            /// <summary>
            /// Fifty-eighth member, so its id is 57.
            /// </summary>
            CustomAsyncExitPointInterceptor,
            CustomOOTBExitPointInterceptor,
            MongoChannelAsync,
            MongoChannelSync,
            MongoChannelCommandAsync,
            MongoChannelCommandSync,
            MongoChannelInsertAsync,
            MongoChannelInsertSync,
            MongoChannelUpdateAsync,
            MongoChannelUpdateSync,
            MicrosoftAzureServiceBusCoreMessageSenderSendAsyncInterceptor,
            DotNetCustomExitPointInterceptor,
            DotNetPocoDataGathererInterceptor,
            ServiceFabricExitInterceptor,
            AspDotNetCoreInterceptor,
            RedisStackExchangeExitInterceptor,
            RedisStackExchangeExitAsyncBeginInterceptor,
            OrleansClientExitInterceptor,
            OrleansClientAsyncCallInterceptor,
            SocketReadInterceptor,
            SocketWriteInterceptor,
            SocketConnectedInterceptor,
            SocketAcceptedInterceptor,
            SocketClosedInterceptor,
            AzureFunctionsGenericTriggerInterceptor,
            ContextAwareResultCaptureInterceptor,
            ContextAwareResultCompleteInterceptor,
            AzureMessagingServiceBusExitCancelScheduleInterceptor,
            AzureMessagingServiceBusExitScheduleInterceptor,
            AzureMessagingServiceBusExitSendInterceptor,
            AzureMessagingServiceBusExitSendBatchInterceptor,
            AzureMessagingServiceBusReceiverManagerEntryInterceptor,
            AzureMessagingServiceBusReceiverManagerExceptionInterceptor,
            AzureMessagingServiceBusReceiverEntryInterceptor,
            NServiceBusV6Exit,
            NServiceBusV6LearningTransportExit,
            NServiceBusV6Entry,
            KafkaProducerExitProduce,
            KafkaProducerExitProduceAsync,
            /// <summary>
            /// Last of 97 members, so its id is 96 and the ids this enum defines run from 0 to 96.
            /// </summary>
            KafkaConsumerEntryConsume
        }

        /// <summary>
        /// The cast returns the member's underlying int unchanged. An Id made by casting an
        /// arbitrary int, such as (Id)500, comes back as 500 with no range check.
        /// </summary>
        public static int getInterceptorId(Id id)
        {
            return (int)id;
        }

        /// <summary>
        /// Every accessor in this class passes one fixed member to getInterceptorId, so its result
        /// follows that member's position; this one returns 0.
        /// </summary>
        public static int getHttpErrorCodeInterceptorId()
        {
            return getInterceptorId(Id.HttpErrorCodeInterceptor);
        }

        public static int getPojoDgInterceptorId()
        {
            return getInterceptorId(Id.PojoDgInterceptor);
        }

        public static int getInfoPointInterceptorId()
        {
            return getInterceptorId(Id.InfoPointInterceptor);
        }

        public static int getCustomExitPointInterceptorId()
        {
            return getInterceptorId(Id.CustomExitPointInterceptor);
        }

        public static int getDumpStackInterceptorId()
        {
            return getInterceptorId(Id.DumpStackInterceptor);
        }

        /// <summary>
        /// Returns 5, because four members come before DumpStackInterceptor, which is 4.
        /// </summary>
        public static int getActivityConsumerInProcessTransactionContinuationInterceptorId()
        {
            return getInterceptorId(Id.ActivityConsumerInProcessTransactionContinuationInterceptor);
        }


        /// <summary>
        /// Returns 7, because ActivityConsumerInterceptor sits between this member and the
        /// continuation member at 5.
        /// </summary>
        public static int getActivityConsumerPOJOEntryPointInterceptorId()
        {
            return getInterceptorId(Id.ActivityConsumerPOJOEntryPointInterceptor);
        }

        public static int getActivityConsumerReadInitInterceptorId()
        {
            return getInterceptorId(Id.ActivityConsumerReadInitInterceptor);
        }

        public static int getActivityConsumerReadStartInterceptorId()
        {
            return getInterceptorId(Id.ActivityConsumerReadStartInterceptor);
        }

        /// <summary>
        /// Returns 10, counting on from the read-start member at 9.
        /// </summary>
        public static int getActivityLoopEntryInterceptorId()
        {
            return getInterceptorId(Id.ActivityLoopEntryInterceptor);
        }


        /// <summary>
        /// Returns 23 while the enum order stays as declared.
        /// </summary>
        public static int getETELatencyDemarcatorInterceptorId()
        {
            return getInterceptorId(Id.ETELatencyDemarcatorInterceptor);
        }


        /// <summary>
        /// Returns 57, the same number the enum comment shows for this member.
        /// </summary>
        public static int getCustomAsyncExitPointInterceptorId()
        {
            return getInterceptorId(Id.CustomAsyncExitPointInterceptor);
        }
    }
}
