/*
 * Always-enabled instrumentor that marks the call context class's enter-context method as a
 * transaction framework invocation with id -1. It then hands the settings dictionary and that same
 * transformation to the base class's transformInstrumentationToMatchConfiguration.
 */
using System.Collections.Generic;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.InstrumentationConfiguration;

namespace AlviRel.Coordinator.Instrumentors
{
    #region Class: RemotingMscorlibEntryInstrumentor
    sealed class RemotingMscorlibEntryInstrumentor : AInstrumentor
    {
        public override bool Enabled { get { return true; } }

        public RemotingMscorlibEntryInstrumentor(IDictionary<string, string> settings)
        {
            Instrumentation = GetNewConfiguration(false);

            MethodTransformation transformation = new MethodTransformation(MethodTransformationType.TRANSACTION_FRAMEWORK_INVOCATION, METHOD_ENTER_CONTEXT, -1);
            MethodMatch enterContextMethodMatch = new MethodMatch(METHOD_ENTER_CONTEXT, transformation);

            Instrumentation.AddClassToInstrument(CLASS_CALL_CONTEXT, enterContextMethodMatch);

            // Runs after the class is registered, so it receives the transformation object that is
            // already attached to the enter-context match.
            transformInstrumentationToMatchConfiguration(settings, transformation);
        }
    }
    #endregion
}
