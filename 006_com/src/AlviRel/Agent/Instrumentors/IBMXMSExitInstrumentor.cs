/*
 * Registers interception of IBM XMS message traffic. Every type that implements IMessageProducer
 * has its four Send overloads routed to one exit interceptor. Every IMessageConsumer
 * implementation has its two Receive overloads and ReceiveNoWait routed to a separate receive
 * interceptor. The constructor creates the default instrumentation container first, because both
 * registrations add to it.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class IBMXMSExitInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        /// <summary>
        /// These names are public constants, so anything that resolves interceptors by name must
        /// use exactly these strings. The send path and the receive path differ only in which name
        /// they use.
        /// </summary>
        public const string ExitInterceptorName = "IBM XMS Exit";
        public const string ReceiveExitInterceptorName = "IBM XMS Receive Exit";
        
        public IBMXMSExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // One transformation object is shared by all four Send overloads, so they all map to
            // the same interceptor name. No control-flow value is passed.
            AlviRel.Agent.Conf.MethodTransformation sendTransformation = new AlviRel.Agent.Conf.MethodTransformation(ExitInterceptorName);

            Instrumentation.AddClassToInstrument("IBM.XMS.IMessageProducer", AlviRel.Agent.Conf.ClassMatchType.ImplementsInterface, new AlviRel.Agent.Conf.MethodMatch[] {
                new AlviRel.Agent.Conf.MethodMatch("System.Void Send(IBM.XMS.IMessage)", sendTransformation),
                new AlviRel.Agent.Conf.MethodMatch("System.Void Send(IBM.XMS.IDestination,IBM.XMS.IMessage)", sendTransformation),
                new AlviRel.Agent.Conf.MethodMatch("System.Void Send(IBM.XMS.IMessage,IBM.XMS.DeliveryMode,System.Int32,System.Int64)", sendTransformation),
                new AlviRel.Agent.Conf.MethodMatch("System.Void Send(IBM.XMS.IDestination,IBM.XMS.IMessage,IBM.XMS.DeliveryMode,System.Int32,System.Int64)", sendTransformation)
            });

            AlviRel.Agent.Conf.MethodTransformation receiveTransformation = new AlviRel.Agent.Conf.MethodTransformation(ReceiveExitInterceptorName);

            Instrumentation.AddClassToInstrument("IBM.XMS.IMessageConsumer", AlviRel.Agent.Conf.ClassMatchType.ImplementsInterface, new AlviRel.Agent.Conf.MethodMatch[] {
                new AlviRel.Agent.Conf.MethodMatch("IBM.XMS.IMessage Receive()", receiveTransformation),
                new AlviRel.Agent.Conf.MethodMatch("IBM.XMS.IMessage Receive(System.Int64)", receiveTransformation),
                new AlviRel.Agent.Conf.MethodMatch("IBM.XMS.IMessage ReceiveNoWait()", receiveTransformation)
            });
        }
    }
}
