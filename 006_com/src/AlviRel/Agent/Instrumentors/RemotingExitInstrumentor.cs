/*
 * Hooks SyncProcessMessage on the binary and SOAP client formatter sinks of .NET Remoting under
 * the remoting exit interceptor. It then hands the caller-supplied instrumentorArgs to
 * AddClassMatchesFromInstrumentorArgs along with the same transformation. The built-in sinks are
 * always registered before the arguments are applied.
 */
using System.Collections.Generic;
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class RemotingExitInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "Remoting exit";

        /// <summary>
        /// Unlike the parameterless instrumentors, this constructor needs an argument dictionary,
        /// so whatever creates it must supply one.
        /// </summary>
        public RemotingExitInstrumentor(IDictionary<string, string> instrumentorArgs)
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Shared by the fixed method match and by the argument-driven call at the end, so both
            // paths use the same interceptor name.
            AlviRel.Agent.Conf.MethodTransformation transformation = new AlviRel.Agent.Conf.MethodTransformation(InterceptorName);

            // http://msdn.microsoft.com/en-us/library/system.runtime.remoting.channels.iclientchannelsink.syncprocessmessage.aspx
            AlviRel.Agent.Conf.MethodMatch methodMatch = new AlviRel.Agent.Conf.MethodMatch("System.Runtime.Remoting.Messaging.IMessage SyncProcessMessage(System.Runtime.Remoting.Messaging.IMessage)", transformation);

            // http://referencesource.microsoft.com/#mscorlib/system/runtime/serialization/formatterservices.cs,f03e4680b260a552,references
            // http://referencesource.microsoft.com/#mscorlib/system/runtime/serialization/formatters/binary/binarycommon.cs
            // http://referencesource.microsoft.com/#System.Runtime.Remoting/channels/core/formattersink.cs
            Instrumentation.AddClassToInstrument("System.Runtime.Remoting.Channels.BinaryClientFormatterSink", new AlviRel.Agent.Conf.MethodMatch[]{ methodMatch });

            // http://msdn.microsoft.com/en-us/library/system.runtime.remoting.channels.soap.soapclientformattersink(v=vs.80).aspx
            // https://github.com/Microsoft/referencesource/blob/master/mscorlib/system/runtime/remoting/soapservices.cs
            // http://referencesource.microsoft.com/#System.Runtime.Remoting/channels/soap/soapservices.cs
            // http://referencesource.microsoft.com/#System.Runtime.Remoting/channels/core/formattersink.cs
            // http://referencesource.microsoft.com/#System.Runtime.Remoting/channels/soap/soapmessage.cs
            Instrumentation.AddClassToInstrument("System.Runtime.Remoting.Channels.SoapClientFormatterSink", new AlviRel.Agent.Conf.MethodMatch[]{ methodMatch });
            
            // Runs last, after both built-in sinks are added. What it reads from the dictionary,
            // and how it treats an empty or null one, is decided by
            // AddClassMatchesFromInstrumentorArgs, not here.
            AddClassMatchesFromInstrumentorArgs(instrumentorArgs, transformation);
        }
    }
}
