/*
 * Registers the WCF Data Services request entry points, DataService HandleRequest and the batch
 * service's HandleBatchContent, both under one "WCFDS Entry" transformation.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// WCF Data Services entry point
    /// Instruments HandleRequest and HandleBatchContent methods.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class WCFDSEntryInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "WCFDS Entry";
        public override bool DisabledByDefault => true;

        public WCFDSEntryInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            var transformation = new Conf.MethodTransformation(InterceptorName);

            // Both methods are matched by name only (MethodMatchType.Name) rather than by a full
            // signature constant, and one transformation instance serves both types.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemDataServicesDataService, new Conf.MethodMatch("HandleRequest", Conf.MethodMatchType.Name, transformation));
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemDataServicesDataServicesBatchDataService, new Conf.MethodMatch("HandleBatchContent", Conf.MethodMatchType.Name, transformation));

        }
    }
}
