/*
 * Registers outgoing WCF channel calls, Request and Send, on every class that implements
 * IChannelBinder or IRequestChannel.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class WCFExitCallInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "WCF Exit";

        public WCFExitCallInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            var transformation = new Conf.MethodTransformation(InterceptorName, 0 /* Synchronous */);

            var methodMatches = new[]
            {
                new Conf.MethodMatch(WellKnownMethodSignatures.System_ServiceModel_Channels_IRequestChannel_Request, transformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.System_ServiceModel_Channels_IOutputChannel_Send, transformation),
            };

            // ClassMatchType.ImplementsInterface selects classes by the interface they implement
            // rather than by exact type. The same two-entry methodMatches array, with its one
            // shared transformation, is passed for both interfaces, so both registrations use
            // identical matches.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.IChannelBinder, Conf.ClassMatchType.ImplementsInterface, methodMatches);
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.IRequestChannel, Conf.ClassMatchType.ImplementsInterface, methodMatches);
        }
    }
}
