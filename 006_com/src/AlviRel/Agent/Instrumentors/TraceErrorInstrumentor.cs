/*
 * Registers the "Trace Error" interceptor on two TraceError overloads and two Fail overloads of
 * System.Diagnostics.Trace.
 */
using System;
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// This Instrumentor patches TraceError and Fail calls 
    /// on System.Diagnostics.Trace to also report Errors.
    /// </summary>
    /// <seealso cref="AlviRel.Agent.Instrumentors.AInstrumentor" />
    [Obfuscation(ApplyToMembers = false, Exclude = true)]
    internal sealed class TraceErrorInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "Trace Error";

        public TraceErrorInstrumentor()
            : base()
        {
            // Instrumentation must be created before classes are added to it below.
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // One transformation object is shared by all four method matches, so each carries the
            // same interceptor name and the Instrument context value.
            var mt = new MethodTransformation(InterceptorName, (int)TraceErrorTransformationContextValues.Instrument);

            this.Instrumentation.AddClassToInstrument(
                "System.Diagnostics.Trace",
                new MethodMatch("System.Void TraceError(System.String)", mt),
                new MethodMatch("System.Void TraceError(System.String,System.Object[])", mt),
                new MethodMatch("System.Void Fail(System.String)", mt),
                new MethodMatch("System.Void Fail(System.String,System.String)", mt)
            );
        }
    }
}
