/*
 * Resolves HTTP exit calls made through HttpWebRequest, and serves as the base for resolvers that
 * supply the URI another way by overriding GetURI. A static switch set by setStaticDiscoveryConfig
 * picks one of two modes for every instance. The default mode identifies a backend by host and
 * port, while the configured mode matches a discovery config and builds a cache key. In the
 * configured mode identifyBackendHost stores the matched config and the cache key on the instance,
 * and generateIdentifyingProperties and generateDisplayName read them, so on one instance both
 * depend on identifyBackendHost having run first. AddHeader writes a header onto the outgoing
 * request when the sanitizer accepts its value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using AlviRel.Common.Utilities;
using AgentBackendIdentityOption = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper.AgentBackendIdentityOption;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    /// <summary>
    /// Http Resolver
    /// </summary>
    internal class HTTPRequestResolver : AFastBackendResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HTTPRequestResolver");

        /// <summary>
        /// Volatile and static, so a list set by setStaticDiscoveryConfig is seen by every instance
        /// on every thread; it is null until first set.
        /// </summary>
        private static volatile IList<AgentBackendDiscoveryConfig> discoveryConfig = null;

        /// <summary>
        /// Indicates if the config will generate just the URI or will generate a
        /// compound identifying properties <see cref="ADMap{K, V}"/>
        /// </summary>
        private static bool defaultConfigAsIs = true;

        /// <summary>
        /// Per-instance results of config matching in the configured mode; they stay null in the
        /// default mode.
        /// </summary>
        private AgentBackendDiscoveryConfig matchedConfig = null;
        private string cacheKey = null;

        public HttpWebRequest GetWebRequest(object invokedObject)
        {
            return invokedObject as HttpWebRequest;
        }

        public static void setStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs, bool initialize)
        {
            discoveryConfig = discoveryConfigs;
            // Recomputes the mode from the new list and the default .NET HTTP config each time the
            // list is replaced.
            defaultConfigAsIs = isDefaultConfigAsIs(discoveryConfig, AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_HTTP_CONFIG());
        }

        public virtual Uri GetURI(object invokedObject, object[] paramValues)
        {
            return (invokedObject as HttpWebRequest).Address;
        }

        public override string getRuntimeValue(AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            return getRuntimeValue(bio, exitCall, GetURI(invokedObject, null));
        }

        /// <summary>
        /// Chooses the value by the option name, for example port 8080 as "8080" in the invariant
        /// culture. Returns APP_NULL when the value is empty or the name is none of Host, Port, URL
        /// or Query String.
        /// </summary>
        protected string getRuntimeValue(AgentBackendIdentityOption bio, CurrentExitCall exitCall, Uri address)
        {
            string value = null;

            if (bio.getName().Equals("Host"))
            {
                value = address.Host;
            }
            else if (bio.getName().Equals("Port"))
            {
                value = address.Port.ToString(CultureInfo.InvariantCulture);
            }
            else if (bio.getName().Equals("URL"))
            {
                // The first-N segment setting wins when both settings are positive; with neither
                // set, the whole original URL is used.
                if (TransactionMonitoringService.getTransactionMonitor().getHttpBackendResolutionFirstNSegments() > 0)
                {
                    value = StringOperations.getFirstNSegmentName(address.OriginalString, TransactionMonitoringService.getTransactionMonitor().getHttpBackendResolutionFirstNSegments());
                }
                else if (TransactionMonitoringService.getTransactionMonitor().getHttpBackendResolutionLastNSegments() > 0)
                {
                    value = StringOperations.getLastNSegmentName(address.OriginalString, TransactionMonitoringService.getTransactionMonitor().getHttpBackendResolutionLastNSegments());
                }
                else
                {
                    value = address.OriginalString;
                }
            }
            else if (bio.getName().Equals("Query String"))
            {
                value = address.Query;
            }

            if (string.IsNullOrEmpty(value))
            {
                return APP_NULL;
            }
            else
            {
                return value;
            }
        }

        private const string PORT_DELIM = ":";

        /// <summary>
        /// Returns Host:Port format given a URI
        /// </summary>
        /// <param name="address">Uri</param>
        /// <param name="oHost">String Host</param>
        /// <param name="oPort">String Port</param>
        private String GetID(Uri address, out String oHost, out string oPort)
        {
            // A relative or missing URI gives null for the id and both outputs, which the callers
            // here treat as no identity.
            if (address == null || !address.IsAbsoluteUri)
            {
                oHost = null;
                oPort = null;
                return null;
            }

            oPort = address.Port.ToString(CultureInfo.InvariantCulture);

            oHost = address.Host;

            StringBuilder strRet = new StringBuilder();
            strRet.Append(oHost);
            strRet.Append(PORT_DELIM).Append(oPort);

            return strRet.ToString();
        }

        /// <summary>
        /// Returns the array of identifying properties based on the default backend discovery configuration.
        /// </summary>
        /// <returns>identifying properties array</returns>
        public override string[] getInputArray()
        {
            // A fresh array sized to the id property count of the default config, with every
            // element null, built on each call.
            return new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_HTTP_CONFIG().getIdProperties().Length];
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        public String GetUrlNoQuery(object invokedObject, object[] paramValues)
        {
            Uri uri = GetURI(invokedObject, paramValues);

            if (uri == null)
                return null;

            String id, host, port;
            id = GetID(uri, out host, out port);

            if (id == null)
                return null;

            if (!string.IsNullOrEmpty(uri.AbsolutePath))
            {
                StringBuilder sb = new StringBuilder(id);
                sb.Append(uri.AbsolutePath);
                return sb.ToString();
            }
            else
                return id;
        }

        public override void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            Uri uri = GetURI(invokedObject, paramValues);

            // In the default mode host:port is the identifier and, when a list is set, its first
            // entry is recorded as the matched config. Nothing is reported for a relative or
            // missing URI.
            if (defaultConfigAsIs)
            {
                String host, port;
                String id = GetID(uri, out host, out port);

                if (id == null)
                    return;

                if (discoveryConfig != null)
                {
                    exitCall.setMatchedConfig(discoveryConfig[0]);
                }

                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, id);
            }
            else
            {
                // In the configured mode the results are kept in fields for
                // generateIdentifyingProperties and generateDisplayName on this instance.
                String[] attributes = getInputArray();
                matchedConfig = getMatchedConfig(discoveryConfig, attributes, exitCall, invokedObject);
                cacheKey = getCacheKey(matchedConfig, attributes, exitCall, invokedObject);
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, cacheKey);
            }
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.HTTP;
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
        {
            // A null URI gives null, while a URI that yields no id gives an empty map.
            Uri uri = GetURI(invokedObject, paramValues);
            if (uri == null)
                return null;

            ADHashMap<string, string> identifyingProperties = new ADHashMap<string, string>();
            if (defaultConfigAsIs)
            {
                String host, port;
                String id = GetID(uri, out host, out port);
                if (id == null) return identifyingProperties;

                identifyingProperties["BaseURI"] = id;
                if (null != host) identifyingProperties["Host"] = host;
                if (null != port) identifyingProperties["Port"] = port;
            }
            else if (matchedConfig != null)
            {
                identifyingProperties = (ADHashMap<string, string>) constructIdentifyingPropertiesMap(getInputArray(), matchedConfig, exitCall, invokedObject);
            }
            else
            {
                // Reached in the configured mode when no config matched, since there is then no
                // property list to build.
                throw new InvalidOperationException(" No config matched for Http and we are trying to get identifying properties");
            }
            return identifyingProperties;
        }

        protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            // The default mode shows the BaseURI entry, such as "svc:8080".
            if (defaultConfigAsIs)
            {
                return identifyingProperties.get("BaseURI");
            }
            string name = null;
            // In the configured mode the cache key takes precedence, then a name built from the
            // property values, and an empty map falls back to the config name. With no matched
            // config the result is null.
            if (matchedConfig != null)
            {
                if (identifyingProperties != null && !identifyingProperties.isEmpty())
                {
                    if (cacheKey != null)
                        name = cacheKey;
                    else
                        name = "[" + String.Join("]", identifyingProperties.values()) + "]";
                }
                else
                {
                    name = matchedConfig.getName();
                }
            }
            return name;
        }


        /// <summary>
        /// Static, so it can be called with any object; anything other than an HttpWebRequest is
        /// logged and left untouched.
        /// </summary>
        public static void AddHeader(object invokedObject, string headerName, string headerValue)
        {
            HttpWebRequest webReq = invokedObject as HttpWebRequest;

            if (webReq == null)
            {
                Log.Warn("invokedObject does not convert to HttpWebRequest");
                return;
            }

            WebHeaderCollection headers = webReq.Headers;
            // The existing value is read only for the debug message, so the lookup is skipped
            // otherwise.
            if (Log.IsDebugEnabled)
            {
                string currentValue = headers[headerName];
                if (currentValue != null)
                    Log.Debug($"Replacing existing header {headerName}: {currentValue} with {headerValue}");

            }
            // An accepted value replaces any existing one, while a rejected value removes the
            // header, so no earlier value is left on the request.
            if (HttpHeaderSanitizer.IsHeaderValueSafeToAdd(headerName, headerValue))
            {
                headers.Set(headerName, headerValue);
            }
            else
            {
                headers.Remove(headerName);
            }
        }
    }
}
