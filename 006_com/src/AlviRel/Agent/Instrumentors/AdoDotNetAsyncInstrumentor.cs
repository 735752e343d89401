/*
 * Registers the asynchronous database calls of ADO.NET providers with three interceptors: one for
 * methods that return a Task, and a begin and an end interceptor for the IAsyncResult pattern.
 * Connection opening and reader, non-query and scalar execution are matched on DbConnection and
 * DbCommand, on both SqlClient namespaces and on the MySql command class. The three
 * MethodTransformation objects are built once and shared by every registration, and classes whose
 * names start with System.Data.Entity are ignored. Within each class, every Begin method is listed
 * alongside the End method of the same operation, which goes to the end interceptor.
 */
using AlviRel.Agent.Conf;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Instruments the asynchronous ADO.NET connection and command methods.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AdoDotNetAsyncInstrumentor : AInstrumentor
    {
        public const string TaskBeginInterceptorName = "ADO.NET Task Begin";
        public const string AsyncBeginInterceptorName = "ADO.NET IAsyncResult Begin";
        public const string AsyncEndInterceptorName = "ADO.NET IAsyncResult End";

        public AdoDotNetAsyncInstrumentor()
        {
            // All three transformations pass -1 as the second argument, whereas the synchronous
            // ADO.NET instrumentors in this namespace pass 0.
            var taskBeginTransformation = new MethodTransformation(TaskBeginInterceptorName, -1);
            var asyncBeginTransformation = new MethodTransformation(AsyncBeginInterceptorName, -1);
            var asyncEndTransformation = new MethodTransformation(AsyncEndInterceptorName, -1);

            Instrumentation = CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassToIgnore("System.Data.Entity", StringMatchType.StartsWith);

            // Here and below, only the CancellationToken overloads of the Task-returning methods
            // are named, and these are exact signatures. Overloads with other parameter lists
            // therefore do not match.
            Instrumentation.AddClassToInstrument("System.Data.Common.DbConnection", ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task OpenAsync(System.Threading.CancellationToken)",
                    taskBeginTransformation)
            );

            Instrumentation.AddClassToInstrument("System.Data.Common.DbCommand", ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task`1<System.Data.Common.DbDataReader> ExecuteReaderAsync(System.Data.CommandBehavior,System.Threading.CancellationToken)", taskBeginTransformation),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Int32> ExecuteNonQueryAsync(System.Threading.CancellationToken)", taskBeginTransformation),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Object> ExecuteScalarAsync(System.Threading.CancellationToken)", taskBeginTransformation)
            );

            // System.Data.SqlClient and Microsoft.Data.SqlClient get the same method lists. The
            // only difference is the namespace of the reader type returned by ExecuteReaderAsync
            // and EndExecuteReader, so an edit to one list normally needs the same edit in the
            // other.
            Instrumentation.AddClassToInstrument("System.Data.SqlClient.SqlConnection", ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task OpenAsync(System.Threading.CancellationToken)", taskBeginTransformation)
            );

            // Besides the Task methods, the SqlClient command lists two IAsyncResult pairs.
            // BeginExecuteReader with a callback, state and CommandBehavior is paired with
            // EndExecuteReader, and BeginExecuteNonQuery with a callback and state is paired with
            // EndExecuteNonQuery.
            Instrumentation.AddClassToInstrument("System.Data.SqlClient.SqlCommand", ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task`1<System.Data.SqlClient.SqlDataReader> ExecuteReaderAsync(System.Data.CommandBehavior,System.Threading.CancellationToken)", taskBeginTransformation),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Int32> ExecuteNonQueryAsync(System.Threading.CancellationToken)", taskBeginTransformation),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Object> ExecuteScalarAsync(System.Threading.CancellationToken)", taskBeginTransformation),
                new MethodMatch("System.IAsyncResult BeginExecuteReader(System.AsyncCallback,System.Object,System.Data.CommandBehavior)", asyncBeginTransformation),
                new MethodMatch("System.Data.SqlClient.SqlDataReader EndExecuteReader(System.IAsyncResult)", asyncEndTransformation),
                new MethodMatch("System.IAsyncResult BeginExecuteNonQuery(System.AsyncCallback,System.Object)", asyncBeginTransformation),
                new MethodMatch("System.Int32 EndExecuteNonQuery(System.IAsyncResult)", asyncEndTransformation)
            );

            Instrumentation.AddClassToInstrument("Microsoft.Data.SqlClient.SqlConnection", ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task OpenAsync(System.Threading.CancellationToken)", taskBeginTransformation)
            );

            Instrumentation.AddClassToInstrument("Microsoft.Data.SqlClient.SqlCommand", ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task`1<Microsoft.Data.SqlClient.SqlDataReader> ExecuteReaderAsync(System.Data.CommandBehavior,System.Threading.CancellationToken)", taskBeginTransformation),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Int32> ExecuteNonQueryAsync(System.Threading.CancellationToken)", taskBeginTransformation),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Object> ExecuteScalarAsync(System.Threading.CancellationToken)", taskBeginTransformation),
                new MethodMatch("System.IAsyncResult BeginExecuteReader(System.AsyncCallback,System.Object,System.Data.CommandBehavior)", asyncBeginTransformation),
                new MethodMatch("Microsoft.Data.SqlClient.SqlDataReader EndExecuteReader(System.IAsyncResult)", asyncEndTransformation),
                new MethodMatch("System.IAsyncResult BeginExecuteNonQuery(System.AsyncCallback,System.Object)", asyncBeginTransformation),
                new MethodMatch("System.Int32 EndExecuteNonQuery(System.IAsyncResult)", asyncEndTransformation)
            );


            // MySqlCommand is matched only on the IAsyncResult pattern, and its BeginExecuteReader
            // takes just a CommandBehavior. BeginExecuteNonQuery is listed both with no parameters
            // and with a callback and state, and both forms pair with the one EndExecuteNonQuery
            // match.
            Instrumentation.AddClassToInstrument("MySql.Data.MySqlClient.MySqlCommand", ClassMatchType.IsClass,
                new MethodMatch("System.IAsyncResult BeginExecuteReader(System.Data.CommandBehavior)", asyncBeginTransformation),
                new MethodMatch("MySql.Data.MySqlClient.MySqlDataReader EndExecuteReader(System.IAsyncResult)", asyncEndTransformation),
                new MethodMatch("System.IAsyncResult BeginExecuteNonQuery()", asyncBeginTransformation),
                new MethodMatch("System.IAsyncResult BeginExecuteNonQuery(System.AsyncCallback,System.Object)", asyncBeginTransformation),
                new MethodMatch("System.Int32 EndExecuteNonQuery(System.IAsyncResult)", asyncEndTransformation)
            );
        }
    }
}
