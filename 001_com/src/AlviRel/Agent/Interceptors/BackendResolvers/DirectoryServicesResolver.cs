/*
 * Identifies LDAP backends reached through DirectoryEntry or DirectorySearcher calls. The server
 * name comes from the entry's options when available. Otherwise it comes from the entry's path,
 * which is reduced to a host by two regular expressions or kept whole, depending on the static
 * IsIdentifyByServerOnly switch. That name is handed to the inherited findBackendInfo, stored as
 * the Server identifying property and returned as the display name. With the switch off, schema
 * class and property-cache settings are added to the identifying properties.
 */
using System;
using System.DirectoryServices;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    class DirectoryServicesResolver : AFastBackendResolver
    {
        private const string DEFAULT_UNK_BACKEND_NAME = "Unknown-LDAP";
        /// <summary>
        /// Static and shared by all instances; when false, GetServerName returns the full path and
        /// two more identifying properties are recorded.
        /// </summary>
        public static bool IsIdentifyByServerOnly = true;
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.DirectoryServicesResolver");
        /// <summary>
        /// Static flag that stops further warnings once a server-name failure has been logged.
        /// </summary>
        private static bool _warnedOnce;
        private static readonly Regex REG_LDAP_SERVER = new Regex("LDAP://([a-z0-9\\-\\.]{2,}):?\\d*(?!\\=)/?.*", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        private static readonly Regex REG_LDAP_SERVER_ALT = new Regex("dc=([a-z0-9\\-]*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        public override void identifyBackendHost(object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue,
            IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, GetServerName(invokedObject));
        }

        public string GetServerName(object invokedObject)
        {
            // A searcher is resolved through its SearchRoot; a searcher without one, or any other
            // object type, yields the Unknown-LDAP name.
            var directoryEntry = (invokedObject as DirectorySearcher)?.SearchRoot ?? invokedObject as DirectoryEntry;

            if (directoryEntry == null)
                return DEFAULT_UNK_BACKEND_NAME;

            string rtnServer = null;
            try
            {
                // The options' current server name is preferred, and the path is consulted only
                // when that name is null or empty.
                var options = directoryEntry.Options;
                if (options != null)
                    rtnServer = options.GetCurrentServerName();

                if (string.IsNullOrEmpty(rtnServer))
                {
                    var path = directoryEntry.Path;
                    rtnServer = IsIdentifyByServerOnly && path != null ? GetServerNameFromPath(path) : path;
                }
            }
            catch (Exception ex)
            {
                // After an exception, the method returns whatever name was found before it,
                // possibly null, and logs only while the static flag is unset.
                if (!_warnedOnce) {
                    Log.Warn(ex, "Exception while obtaining backend server name");
                    _warnedOnce = true;
                }
            }
            return rtnServer;
        }

        internal static string GetServerNameFromPath(string path)
        {
            string rtnServer = null;
            Match match = REG_LDAP_SERVER.Match(path);
            if (match.Success)
            {
                rtnServer = match.Groups[1].Value;
            }
            else
            {
                // Joins the dc= values with dots, so the example above becomes "corp.local"; when
                // neither pattern matches, the result is null.
                MatchCollection matches = REG_LDAP_SERVER_ALT.Matches(path);
                if (matches.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < matches.Count; i++)
                    {
                        sb.Append(matches[i].Groups[1]);
                        if (i != matches.Count - 1)
                        {
                            sb.Append(".");
                        }
                    }
                    rtnServer = sb.ToString();
                }
            }
            return rtnServer;
        }
        
        public string GetPath(object invokedObject)
        {
            var directoryEntry = (invokedObject as DirectorySearcher)?.SearchRoot ?? invokedObject as DirectoryEntry;
            return directoryEntry?.Path;
        }
        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, Object invokedObject)
        {
            return null;
        }
        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETDirectoryServices;
        }
        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, Object invokedObject)
        {
            return null;
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(Object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue,
            CurrentExitCall exitCall)
        {
            if (invokedObject is DirectoryEntry)
            {
                Log.Trace("Resolving invoked object to DirectoryEntry");
            }
            else if (invokedObject is DirectorySearcher)
            {
                Log.Trace("Resolving invoked object to DirectorySearcher");
            }

            // DirectoryEntry is tested first, and a searcher falls back to its SearchRoot; with
            // neither, no identifying properties are produced.
            DirectoryEntry directoryEntry = invokedObject as DirectoryEntry ?? (invokedObject as DirectorySearcher)?.SearchRoot;
            if (directoryEntry == null)
            {
                return null;
            }
            ADHashMap<string, string> map = new ADHashMap<string, string>();
            // A failure part way keeps the entries already written, so the map may hold only
            // Server, whose value can itself be null.
            try
            {
                map["Server"] = GetServerName(invokedObject);
                if (!IsIdentifyByServerOnly)
                {
                    map["Schema Class Name"] = directoryEntry.SchemaClassName;
                    map["Use Property Cache"] = directoryEntry.UsePropertyCache.ToString(CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                Log.Info(ex, "cannot get all data from directory entry");
            }
            return map;
        }
        protected internal override string generateDisplayName(Object invokedObject, string className, string methodName, Object[] paramValues, Exception thrownException,
            Object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties,
            ADMap<string, string> metaData)
        {
            // Reads back the Server entry set in generateIdentifyingProperties.
            return identifyingProperties.get("Server");
        }
    }
}
