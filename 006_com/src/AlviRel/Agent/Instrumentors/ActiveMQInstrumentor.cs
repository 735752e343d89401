/*
 * Declares which ActiveMQ producer and consumer methods are instrumented and under which
 * interceptor name, all set up in the constructor. Both Send overloads, which differ in taking
 * Boolean and Byte or MsgDeliveryMode and MsgPriority, share the send name, the three receive
 * calls share the receive name, and SetupAcknowledge gets the callback name.
 */
namespace AlviRel.Agent.Instrumentors
{
    using AlviRel.Agent.Conf;
    using System.Reflection;

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class ActiveMQInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string SendInterceptorName = "ActiveMQ exit send";
        public const string ReceiveInterceptorName = "ActiveMQ receive";
        public const string CallbackInterceptorName = "ActiveMQ Callback";

        public ActiveMQInstrumentor()
        {
            // Instrumentation has to be assigned first, because every AddClassToInstrument call
            // below goes through it.
            Instrumentation = CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassToInstrument("Apache.NMS.ActiveMQ.MessageProducer", 
                new MethodMatch("System.Void Send(Apache.NMS.IDestination,Apache.NMS.IMessage,System.Boolean,System.Byte,System.TimeSpan,System.Boolean)", SendInterceptorName),
                new MethodMatch("System.Void Send(Apache.NMS.IDestination,Apache.NMS.IMessage,Apache.NMS.MsgDeliveryMode,Apache.NMS.MsgPriority,System.TimeSpan,System.Boolean)", SendInterceptorName)
                );
            Instrumentation.AddClassToInstrument("Apache.NMS.ActiveMQ.MessageConsumer",
                new MethodMatch("Apache.NMS.IMessage Receive()", ReceiveInterceptorName),
                new MethodMatch("Apache.NMS.IMessage Receive(System.TimeSpan)", ReceiveInterceptorName),
                new MethodMatch("Apache.NMS.IMessage ReceiveNoWait()", ReceiveInterceptorName),
                new MethodMatch("Apache.NMS.IMessage SetupAcknowledge(Apache.NMS.IMessage)", CallbackInterceptorName)
                );
        }
    }
}
