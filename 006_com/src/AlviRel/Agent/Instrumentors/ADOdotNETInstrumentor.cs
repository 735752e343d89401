/*
 * Registers the synchronous ADO.NET command calls for the "ADO.NET" interceptor. These are the
 * reader, non-query, scalar and prepare calls on IDbCommand implementations, the internal fill
 * routine of DbDataAdapter subclasses, and a three-argument ExecuteReader on the unmanaged and
 * managed Oracle command classes. Every match shares one MethodTransformation, and class names
 * starting with System.Data.Entity are skipped.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Instruments methods surrounding {Db,Oracle}Command executions and DbDataAdapter fills.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class ADOdotNETInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "ADO.NET";

        public ADOdotNETInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();
            Instrumentation.AddClassToIgnore("System.Data.Entity", StringMatchType.StartsWith);
            var transformation = new MethodTransformation(InterceptorName, 0);

            // Each call is listed twice: once by its plain signature and once with the
            // System.Data.IDbCommand. prefix that explicit interface implementations carry in
            // metadata. Reader and scalar patterns begin with a space and use EndsWith, so any
            // return type may precede the name, such as a provider's own reader type.
            // ExecuteNonQuery and Prepare have fixed return types and are given in full.
            Instrumentation.AddClassToInstrument("System.Data.IDbCommand", ClassMatchType.ImplementsInterfaceSearchAll,
                new MethodMatch(" ExecuteReader()", StringMatchType.EndsWith, MethodMatchType.Signature, transformation),
                new MethodMatch(" System.Data.IDbCommand.ExecuteReader()", StringMatchType.EndsWith, MethodMatchType.Signature, transformation),
                new MethodMatch(" ExecuteReader(System.Data.CommandBehavior)", StringMatchType.EndsWith, MethodMatchType.Signature, transformation),
                new MethodMatch(" System.Data.IDbCommand.ExecuteReader(System.Data.CommandBehavior)", StringMatchType.EndsWith, MethodMatchType.Signature, transformation),
                new MethodMatch("System.Int32 ExecuteNonQuery()", transformation),
                new MethodMatch("System.Int32 System.Data.IDbCommand.ExecuteNonQuery()", transformation),
                new MethodMatch(" ExecuteScalar()", StringMatchType.EndsWith, MethodMatchType.Signature, transformation),
                new MethodMatch(" System.Data.IDbCommand.ExecuteScalar()", StringMatchType.EndsWith, MethodMatchType.Signature, transformation),
                new MethodMatch("System.Void Prepare()", transformation),
                new MethodMatch("System.Void System.Data.IDbCommand.Prepare()", transformation)
            );

            // FillInternal is matched by its full seven-parameter signature, so a FillInternal
            // overload with a different parameter list is not picked up.
            Instrumentation.AddClassToInstrument("System.Data.Common.DbDataAdapter", ClassMatchType.InheritsSearchAll,
                new MethodMatch(
                    "System.Int32 FillInternal(System.Data.DataSet,System.Data.DataTable[],System.Int32,System.Int32,System.String,System.Data.IDbCommand,System.Data.CommandBehavior)",
                    transformation)
            );

            // Both Oracle command classes are registered by exact name for an ExecuteReader
            // overload taking two Booleans and a CommandBehavior. The IDbCommand suffix patterns
            // above do not end with this parameter list, so they would not cover it.
            Instrumentation.AddClassToInstrument("Oracle.DataAccess.Client.OracleCommand", ClassMatchType.IsClass,
               new MethodMatch("Oracle.DataAccess.Client.OracleDataReader ExecuteReader(System.Boolean,System.Boolean,System.Data.CommandBehavior)", transformation)
            );

            Instrumentation.AddClassToInstrument("Oracle.ManagedDataAccess.Client.OracleCommand", ClassMatchType.IsClass,
                new MethodMatch("Oracle.ManagedDataAccess.Client.OracleDataReader ExecuteReader(System.Boolean,System.Boolean,System.Data.CommandBehavior)", transformation)
            );
        }
    }
}
