// Part of the profiler host example (stand-in for the native profiler): ADO.NET exit calls inside an ASP.NET
// request: a SQLite database through Mono.Data.Sqlite (shipped with Mono), and a SqlClient
// connection and command whose connection string names a SQL Server that is not there.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        private const string SqliteConnectionType = "Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756";

        /// <summary>
        /// Opens a SQLite database in the working directory, creates a table, inserts and reads a row
        /// (SQL with literals), counts rows by a parameter, then opens a SqlClient connection to a SQL Server that
        /// is not there and runs a query on it anyway; answers what came back.
        /// </summary>
        internal static object AdoNetExits()
        {
            string file = Path.GetFullPath("orders.db");
            File.Delete(file);
            return Entry("/orders/store", () =>
            {
                using (var connection = (DbConnection)Activator.CreateInstance(Type.GetType(SqliteConnectionType, true)))
                {
                    connection.ConnectionString = "Data Source=" + file + ";Version=3";
                    Execute(connection, "Open", () =>
                    {
                        connection.Open();
                        return null;
                    });
                    Command(connection, "CREATE TABLE IF NOT EXISTS orders (id INTEGER, customer TEXT)", "ExecuteNonQuery");
                    Command(connection, "INSERT INTO orders VALUES (42, 'alice')", "ExecuteNonQuery");
                    object customer = Command(connection, "SELECT customer FROM orders WHERE id = 42", "ExecuteScalar");
                    object count = Command(connection, "SELECT COUNT(*) FROM orders WHERE customer = @customer", "ExecuteScalar", customer);
                    string sqlServer;
                    using (var sql = new SqlConnection(@"Data Source=tcp:127.0.0.1\SQLEXPRESS,1;Initial Catalog=Sales;User Id=sa;Password=s3cr3t;Connect Timeout=2"))
                    {
                        try
                        {
                            Execute(sql, "Open", () =>
                            {
                                sql.Open();
                                return null;
                            });
                        }
                        catch (SqlException)
                        {
                        }
                        try
                        {
                            sqlServer = "" + Command(sql, "SELECT total FROM invoices WHERE number = 'A-17'", "ExecuteScalar");
                        }
                        catch (InvalidOperationException e)
                        {
                            sqlServer = e.GetType().Name;
                        }
                    }
                    return "sqlite " + customer + " " + count + ", sqlserver " + sqlServer;
                }
            });
        }

        /// <summary>
        /// ExecuteScalar or ExecuteNonQuery of a new command on the connection, with the value of its
        /// parameter @customer if one is given.
        /// </summary>
        private static object Command(DbConnection connection, string sql, string method, object customer = null)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (customer != null)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@customer";
                    parameter.Value = customer;
                    command.Parameters.Add(parameter);
                }
                return Program.Call(new[] { "ADO.NET" }, command, command.GetType().FullName, method, new object[0],
                    () => method == "ExecuteScalar" ? command.ExecuteScalar() : command.ExecuteNonQuery());
            }
        }

        private static object Execute(IDbConnection connection, string method, Func<object> body)
        {
            return Program.Call(new[] { "ADO.NET Connection" }, connection, connection.GetType().FullName, method, new object[0], body);
        }
    }
}
