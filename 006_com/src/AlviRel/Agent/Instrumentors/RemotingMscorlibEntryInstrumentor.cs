/*
 * Hooks SyncProcessMessage on the mscorlib StackBuilderSink under its own interceptor and reports
 * itself as disabled by default. It also passes instrumentorArgs to
 * AddClassMatchesFromInstrumentorArgs with the same transformation.
 */
using System.Collections.Generic;
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// This class handles the case of BinaryFormatter (is base class of SOAP Formatter) that isn't correctly loaded due to .NET Framework bug
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class RemotingMscorlibEntryInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "RemotingMscorlibEntry";

        public override bool DisabledByDefault
        {
            get { return true; }
        }

        public RemotingMscorlibEntryInstrumentor(IDictionary<string, string> instrumentorArgs)
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // This is the only transformation in these instrumentors built with a
            // MethodTransformationType, here NoDependency, together with ControlFlowChoice.Last.
            // The same object goes to the built-in match and to the argument-driven call.
            AlviRel.Agent.Conf.MethodTransformation transformation = new AlviRel.Agent.Conf.MethodTransformation(MethodTransformationType.NoDependency, InterceptorName, (int)ControlFlowChoice.Last);

            AlviRel.Agent.Conf.MethodMatch methodMatch = new AlviRel.Agent.Conf.MethodMatch("System.Runtime.Remoting.Messaging.IMessage SyncProcessMessage(System.Runtime.Remoting.Messaging.IMessage)", transformation);

            Instrumentation.AddClassToInstrument("System.Runtime.Remoting.Messaging.StackBuilderSink", new AlviRel.Agent.Conf.MethodMatch[]{ methodMatch });
            
            AddClassMatchesFromInstrumentorArgs(instrumentorArgs, transformation);
        }
    }
}
