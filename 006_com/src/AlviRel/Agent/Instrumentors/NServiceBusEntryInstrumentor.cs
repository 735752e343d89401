/*
 * Marks the points where NServiceBus turns an incoming transport message into a TransportMessage,
 * across MSMQ, RabbitMQ, Azure Service Bus, SQL Server and Azure Queue transports. Each
 * registration names a concrete converter or receiver class and the method that returns a
 * TransportMessage. All of them share one transformation, so every transport reports to the same
 * entry interceptor.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NServiceBusEntryInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        /// <summary>
        /// This name reaches the matches only through the shared transformation below, not directly
        /// in each match.
        /// </summary>
        public const string InterceptorName = "NServiceBus Entry";

        public NServiceBusEntryInstrumentor()
        {
            // The container must be assigned before any AddClassToInstrument call, because every
            // registration that follows adds to it.
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Created once and handed to all six class registrations. The SQL Server strategy
            // contributes two methods, a plain Receive and one that takes an open SqlConnection
            // and SqlTransaction, so seven method matches use this transformation in all.
            AlviRel.Agent.Conf.MethodTransformation transformation = new AlviRel.Agent.Conf.MethodTransformation(InterceptorName);

            // MSMQ
            Instrumentation.AddClassToInstrument("NServiceBus.MsmqUtilities", new AlviRel.Agent.Conf.MethodMatch[] {
                    new AlviRel.Agent.Conf.MethodMatch("NServiceBus.TransportMessage Convert(System.Messaging.Message)", transformation)
            });

            // RabbitMQ
            Instrumentation.AddClassToInstrument("NServiceBus.Transports.RabbitMQ.RabbitMqTransportMessageExtensions", new AlviRel.Agent.Conf.MethodMatch[] {
                    new AlviRel.Agent.Conf.MethodMatch("NServiceBus.TransportMessage ToTransportMessage(RabbitMQ.Client.Events.BasicDeliverEventArgs)", transformation)
            });

            // RabbitMQ
            // MessageConverter is responsible for converting RabbitMq messages to NserviceBus classes
            Instrumentation.AddClassToInstrument("NServiceBus.Transports.RabbitMQ.MessageConverter", new AlviRel.Agent.Conf.MethodMatch[] {
                    new AlviRel.Agent.Conf.MethodMatch("NServiceBus.TransportMessage ToTransportMessage(RabbitMQ.Client.Events.BasicDeliverEventArgs)", transformation)
            });

            // ASB
            Instrumentation.AddClassToInstrument("NServiceBus.Unicast.Queuing.Azure.ServiceBus.BrokeredMessageConverter", new AlviRel.Agent.Conf.MethodMatch[] {
                    new AlviRel.Agent.Conf.MethodMatch("NServiceBus.TransportMessage ToTransportMessage(NServiceBus.Unicast.Queuing.Azure.ServiceBus.BrokeredMessage)", transformation)
            });

            // SQL
            Instrumentation.AddClassToInstrument("NServiceBus.Transports.SQLServer.SqlServerPollingDequeueStrategy", new AlviRel.Agent.Conf.MethodMatch[] {
                    new AlviRel.Agent.Conf.MethodMatch("NServiceBus.TransportMessage Receive()", transformation),
                    new AlviRel.Agent.Conf.MethodMatch("NServiceBus.TransportMessage ReceiveWithNativeTransaction(System.Data.SqlClient.SqlConnection,System.Data.SqlClient.SqlTransaction)", transformation)
            });

            // Azure Queue
            Instrumentation.AddClassToInstrument("NServiceBus.Unicast.Queuing.Azure.AzureMessageQueueReceiver", new AlviRel.Agent.Conf.MethodMatch[] {
                    new AlviRel.Agent.Conf.MethodMatch("NServiceBus.TransportMessage Receive()", transformation)
            });
        }
    }
}
