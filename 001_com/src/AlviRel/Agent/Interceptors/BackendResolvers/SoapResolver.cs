/*
 * Identifies SOAP web service backends called through SoapHttpClientProtocol proxies. In the
 * default discovery mode, the proxy's Url alone identifies the backend. Otherwise
 * identifyBackendHost matches the static configuration through the inherited getMatchedConfig. It
 * stores the matched config and cache key on the instance, and generateIdentifyingProperties and
 * generateDisplayName read them afterwards. The operation is taken from the first intercepted
 * parameter and the service from the proxy's runtime type name.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    class SOAPResolver : AFastBackendResolver
    {
        /// <summary>
        /// Static, so configuration set through any instance applies to all SOAPResolver instances.
        /// </summary>
        private static volatile IList<AgentBackendDiscoveryConfig> discoveryConfig = null;
        private static volatile bool initialized = false;
        /// <summary>
        /// True when the configured rules equal the default web service config; it chooses between
        /// the Url-only path and the configured identification path.
        /// </summary>
        private static bool defaultConfigAsIs = true;
        private AgentBackendDiscoveryConfig matchedConfig;
        private string cacheKey;
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.SOAPResolver");
        private const String SOAPACTION = "SOAPAction";
        private const string url = "Url";
        private static AgentBackendDiscoveryConfig DEFAULT_DOTNET_SOAP_CONFIG = new AgentBackendDiscoveryConfig(com.alvirel.ee.controller.DefaultDotNetBackendDiscoveryConfigs.dotNetSOAPConfig);
        private readonly object[] _paramValues;

        /// <summary>
        /// Null or empty parameter arrays are only logged, and GetOperation then returns null.
        /// </summary>
        public SOAPResolver(object[] paramValues) :base()
        {
            _paramValues = paramValues;
            if (_paramValues == null)
            {
                Log.Warn("SOAPResolver param values are null");
            } else
            {
                if (_paramValues.Length == 0)
                {
                    Log.Warn("SOAPResolver param values length is 0");
                }
            }
        }

        /// <summary>
        /// Writes the static fields, so calling it on one instance reconfigures every instance.
        /// </summary>
        public override void setDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs, bool initialize)
        {
            setStaticDiscoveryConfig(discoveryConfigs, initialize);
        }

        public static void setStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs, bool initialize)
        {
            discoveryConfig = discoveryConfigs;
            initialized = initialize;
            defaultConfigAsIs = isDefaultConfigAsIs(discoveryConfig, AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WEB_SERVICE_CONFIG());
        }

        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, Object invokedObject)
        {
            if (bio == null)
            {
                return null;
            }
            string tempvalue = null;
            // Option names are compared case-sensitively. Vendor and any unknown name leave the
            // value null, and null or empty values become APP_NULL.
            if (bio.getName().Equals("URL"))
            {
                tempvalue = GetURL(invokedObject);
            }
            else if (bio.getName().Equals("Service"))
            {
                tempvalue = GetService(invokedObject);
            }
            else if (bio.getName().Equals("Soap Action"))
            {
                tempvalue = GetSoapAction(invokedObject);
            }
            else if (bio.getName().Equals("Operation"))
            {
                tempvalue = GetOperation();
            }
            else if (bio.getName().Equals("Vendor"))
            { }
            if (string.IsNullOrEmpty(tempvalue))
            {
                return AFastBackendResolver.APP_NULL;
            }
            return tempvalue;
        }

        public override void identifyBackendHost(Object invokedObject, string className, string methodName,
            Object[] paramValues, Exception thrownException, Object returnValue,
            IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            SoapHttpClientProtocol soapClient;
            if (defaultConfigAsIs)
            {
                // Non-proxy objects are skipped in the default mode. The first configured entry is
                // recorded as the matched config, which assumes a non-empty list.
                soapClient = invokedObject as SoapHttpClientProtocol;

                if (soapClient == null)
                {
                    return;
                }
                if (discoveryConfig != null)
                {
                    exitCall.setMatchedConfig(discoveryConfig[0]);
                }
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, soapClient.Url);
            }

            else  // non default config - url matched is not as-is
            {
                // The input array holds one null slot per identity property of the default web
                // service config.
                string[] urlArray = getInputArray();
                matchedConfig = getMatchedConfig(discoveryConfig, urlArray, exitCall, invokedObject);
                cacheKey = getCacheKey(matchedConfig, urlArray, exitCall, invokedObject);
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, cacheKey);
            }
        }


        /// <summary>
        /// Returns null for non-proxy objects and an empty string for proxies, so getRuntimeValue
        /// maps both to APP_NULL.
        /// </summary>
        public string GetSoapAction(object invokedObject)
        {
            if (!(invokedObject is SoapHttpClientProtocol))
                return null; return "";
        }

        public string GetURL(object invokedObject)
        {
            SoapHttpClientProtocol soapClient = invokedObject as SoapHttpClientProtocol;
            return soapClient?.Url;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.WEB_SERVICE;
        }

        /// <summary>
        /// Uses the proxy's runtime type name, so invokedObject must not be null.
        /// </summary>
        public string GetService(object invokedObject)
        {
            return invokedObject.GetType().Name;
        }

        public string GetOperation()
        {
            // The first intercepted parameter is taken as the operation name when it is a string;
            // otherwise the result is null.
            if (_paramValues == null || _paramValues.Length == 0)
                return null;
            return _paramValues[0] as string;
        }

        protected internal override ADMap<String, String> generateIdentifyingProperties(Object invokedObject, string className, string methodName,
            Object[] paramValues, Exception thrownException, Object returnValue,
            CurrentExitCall exitCall)
        {
            ADHashMap<String, String> identifyingProperties = new ADHashMap<String, String>();
            // In the default mode a non-proxy gives a null map instead of an empty one. The Url is
            // stored under the key that generateDisplayName reads back.
            if (defaultConfigAsIs)
            {
                SoapHttpClientProtocol soapClient = invokedObject as SoapHttpClientProtocol;
                if (soapClient == null)
                {
                    return null;
                }
                identifyingProperties[url] = soapClient.Url;
            }
            else
            {
                if (matchedConfig != null)
                {
                    identifyingProperties = (ADHashMap<String, String>)constructIdentifyingPropertiesMap(new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WEB_SERVICE_CONFIG().getIdProperties().Length], matchedConfig, exitCall, invokedObject);
                }
                else
                {
                    // Throws when no config matched, so identifyBackendHost must run first on this
                    // instance.
                    throw new InvalidOperationException(" No config matched for SOAP and we are trying to get identifying properties");
                }
            }
            return identifyingProperties;
        }

        protected internal override string generateDisplayName(Object invokedObject, string className, string methodName, Object[] paramValues, Exception thrownException,
            Object returnValue, CurrentExitCall exitCall, ADMap<String, String> identifyingProperties,
            ADMap<String, String> metaData)
        {
            if (defaultConfigAsIs)
            {
                return identifyingProperties.get(url);
            }
            else
            {
                String displayName = null;
                if (matchedConfig != null)
                {
                    if (identifyingProperties != null && !identifyingProperties.isEmpty())
                    {
                        if (cacheKey != null)
                        {
                            displayName = cacheKey;
                        }
                        else
                        {
                            displayName = "[" + string.Join("]", identifyingProperties.values()) + "]";
                        }


                    }
                    else
                    {
                        displayName = matchedConfig.getName();
                    }
                }
                return displayName;
            }
        }

        public override string[] getInputArray()
        {
            return
                new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WEB_SERVICE_CONFIG().getIdProperties().Length];
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, Object invokedObject)
        {
           return null;
         }
    }
}
