using AlviRel.Agent.Interceptors.BackendResolvers.ADO;
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using static com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    /// <summary>
    /// Resolves DB connections for Oracle Data Provider for .NET connections.
    /// </summary>
    internal class ODPdotNetBackendResolver : AADOdotNETBackendResolver
    {
        /// <summary>
        /// Captures the digits of a "(PORT = n)" item in a connect descriptor, case-insensitive and
        /// allowing whitespace, e.g. "(port=1521)" gives "1521".
        /// </summary>
        private static readonly Regex PortExtractionRegex = new Regex(@"\(\s*PORT\s*\=\s*(\d+)\s*\)",
            RegexOptions.IgnoreCase);
        private string _port;

        /// <summary>
        /// ODP.NET driver allows connection pooling by supporting connection strings with
        /// similar but not identifical parameters. This, for instance, would result in 3 different
        /// connections: a Data Source given as a plain service name, as a full DESCRIPTION
        /// connect descriptor, or as a connect descriptor with additional options.
        /// Since these then are cached by the resolver and the _host and _port variables are expected
        /// to be the same for all such connections, the latter two connections results in missing data.
        /// To avoid this - we must return same ID (_host) for all connections that would otherwise match
        /// differently
        /// The host is therefore not resolved before the connection is established.
        /// see https://docs.oracle.com/cd/E15167_01/win.121/e15161/ConnStr.htm for more information on ODP.NET parameters
        /// </summary>

        public override bool ResolveHostBeforeConnect
        {
            // False so the host is read from the live connection, which gives the same value for
            // the differing connection-string forms described above.
            get { return false; }
        }

        public ODPdotNetBackendResolver(IDbConnection connection)
            : base(connection)
        {
        }

        protected override string Host
        {
            get
            {
                // Read through a cached getter delegate on the provider's connection object, since
                // the member is looked up by name at runtime.
                return DynamicMethodUtils.InitOnceGetterDelegateCache<string, Object>(Connection, "HostName", false, BindingFlags.Public |
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Call(Connection);
            }
        }

        public override string DatabaseName
        {
            get
            {
                return DynamicMethodUtils.InitOnceGetterDelegateCache<string, Object>(Connection, "InstanceName", false, BindingFlags.Public |
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Call(Connection);
            }
        }

        protected override string Port
        {
            get
            {
                // Resolved once and cached; an empty string from the reflection fallback also
                // counts as resolved.
                if (_port == null)
                {
                    // 1st Check if the base class can get Port through property access. The _port variable needs to be set to input only if the config is not good.
                    if(base.Port != null)
                    {
                        _port = base.Port;
                    }
                    else
                    {
                        // Second step: look for a PORT item in the connection string before
                        // falling back to the provider's internal objects.
                        if (ConnectionString != null && PortExtractionRegex.IsMatch(ConnectionString))
                        {
                            _port = PortExtractionRegex.Match(ConnectionString).Groups[1].Value;
                        }
                        else
                        {
                            // read using reflection
                            _port = "" + ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(Connection, new String[] { "m_oracleConnectionImpl",
                        "m_oracleCommunication", "ConnectionOption", "Port" }, null, false);
                        }
                    }
                }
                return _port;
            }
        }
    }
}
