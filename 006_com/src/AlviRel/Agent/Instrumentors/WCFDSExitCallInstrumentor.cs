/*
 * Registers outgoing WCF Data Services client calls: ExecuteBatch and SaveChanges on
 * DataServiceContext by full signature, and Execute on DataServiceRequest by name. All three go
 * through one shared transformation named "WCFDS Exit".
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// WCF Data Services exit call
    /// Instruments System.Data.Services.Client.DataServiceContext class SaveChanges and ExecuteBatch methods and DataServiceRequest Execute method.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class WCFDSExitCallInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "WCFDS Exit";

        public WCFDSExitCallInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            // This single transformation carries the Synchronous value for all three matches, so
            // changing it here changes every exit method registered below.
            var transformation = new Conf.MethodTransformation(InterceptorName, 0 /* Synchronous */);

            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemDataServicesClientDataServiceContext,
                new Conf.MethodMatch(WellKnownMethodSignatures.SystemDataServicesClientDataServiceResponseExecuteBatch, transformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.SystemDataServicesClientDataServiceResponseSaveChanges, transformation));

            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemDataServicesClientDataServiceRequest, new Conf.MethodMatch("Execute", Conf.MethodMatchType.Name, transformation));
        }

    }
}
