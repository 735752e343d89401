/*
 * Declares which connection-opening calls get the "ADO.NET Connection" interceptor: a
 * parameterless Open returning void, looked up on System.Data.Common.DbConnection and on types
 * related to System.Data.IDbConnection. Any class whose name starts with System.Data.Entity is
 * ignored.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Instruments the opening of database connections.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class ADOdotNETConnectionInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "ADO.NET Connection";

        public ADOdotNETConnectionInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();
            Instrumentation.AddClassToIgnore("System.Data.Entity", StringMatchType.StartsWith);

            var transformation = new MethodTransformation(InterceptorName, 0);
            var matcher = new MethodMatch("System.Void Open()", transformation);
            // One matcher object is shared by all three registrations, which differ only in the
            // ClassMatchType used to relate a class to DbConnection or IDbConnection.
            Instrumentation.AddClassToInstrument("System.Data.Common.DbConnection", ClassMatchType.IsClass, matcher);
            Instrumentation.AddClassToInstrument("System.Data.IDbConnection", ClassMatchType.ImplementsInterface, matcher);
            Instrumentation.AddClassToInstrument("System.Data.IDbConnection", ClassMatchType.ImplementsInterfaceSearchBase, matcher);
        }
    }
}
