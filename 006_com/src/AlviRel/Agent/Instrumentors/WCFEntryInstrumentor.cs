/*
 * Registers the Invoke method of the WCF dispatcher's SyncMethodInvoker under the "WCF Entry"
 * interceptor name, with a single AddClassAndMethodToInstrument call after the default
 * instrumentation is created.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class WCFEntryInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "WCF Entry";

        public WCFEntryInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassAndMethodToInstrument(Conf.WellKnownTypes.SystemServiceModelDispatcherSyncMethodInvoker, WellKnownMethodSignatures.System_ServiceModel_Dispatcher_MethodInvoker_Invoke, InterceptorName);
        }
    }
}
