/*
 * Hooks ProcessMessage on the binary and SOAP server formatter sinks of .NET Remoting under one
 * entry interceptor with ControlFlowChoice.Last. It overrides DisabledByDefault to return true.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class RemotingEntryInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "Remoting entry";

        /// <summary>
        /// The getter always returns true, so the base default never applies to this instrumentor.
        /// </summary>
        public override bool DisabledByDefault
        {
            get { return true; }
        }

        public RemotingEntryInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // The same MethodMatch instance is added to both sink classes. The ampersand suffixes
            // in the signature mark the three by-reference out parameters of ProcessMessage.
            AlviRel.Agent.Conf.MethodMatch methodMatch = new AlviRel.Agent.Conf.MethodMatch("System.Runtime.Remoting.Channels.ServerProcessing ProcessMessage(System.Runtime.Remoting.Channels.IServerChannelSinkStack,System.Runtime.Remoting.Messaging.IMessage,System.Runtime.Remoting.Channels.ITransportHeaders,System.IO.Stream,System.Runtime.Remoting.Messaging.IMessage&,System.Runtime.Remoting.Channels.ITransportHeaders&,System.IO.Stream&)", InterceptorName, (int)ControlFlowChoice.Last);

            Instrumentation.AddClassToInstrument("System.Runtime.Remoting.Channels.BinaryServerFormatterSink", new AlviRel.Agent.Conf.MethodMatch[]{ methodMatch });
            Instrumentation.AddClassToInstrument("System.Runtime.Remoting.Channels.SoapServerFormatterSink", new AlviRel.Agent.Conf.MethodMatch[]{ methodMatch });
        }
    }
}
