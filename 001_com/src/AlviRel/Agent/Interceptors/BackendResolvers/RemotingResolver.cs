/*
 * Identifies .NET Remoting backends from the IMethodCallMessage expected as the first intercepted
 * parameter, using its Uri as the URL. The static discovery configuration decides the mode. When
 * it equals the default Remoting config, the URL alone identifies the backend. Otherwise
 * identifyBackendHost stores a matched config and cache key on the instance, which
 * generateIdentifyingProperties and generateDisplayName read later, so those must run after it on
 * the same instance. SetCorrelationHeader writes the correlation value into the same message's
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using ADHashMap = com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string>;
using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, string>;


namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    class RemotingResolver : AFastBackendResolver
    {
        /// <summary>
        /// True when the configured discovery rules equal the default Remoting config; it is
        /// static, so one SetStaticDiscoveryConfig call switches every instance.
        /// </summary>
        private static bool _defaultConfigAsIs = true;
        /// <summary>
        /// Option names used to build a friendly display name; OptionPrefix has the same length and
        /// its entries stay null.
        /// </summary>
        private static readonly string[] OrderedOptionList = { "URL" };
        private static readonly string[] OptionPrefix = new string[OrderedOptionList.Length];
        private static volatile IList<AgentBackendDiscoveryConfig> _discoveryConfig;

        /// <summary>
        /// Set by identifyBackendHost in the non-default mode and read when identifying properties
        /// and display names are generated.
        /// </summary>
        private AgentBackendDiscoveryConfig _matchedConfig;
        private string _cacheKey;
        private readonly object[] _paramValues;

        /// <summary>
        /// Expects a non-null array; an empty one, or a first element that is not an
        /// IMethodCallMessage, makes GetURI return null.
        /// </summary>
        public RemotingResolver(object[] paramValues)
        {
            _paramValues = paramValues;
        }

        public static void SetStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs)
        {
            _discoveryConfig = discoveryConfigs;
            _defaultConfigAsIs = isDefaultConfigAsIs(_discoveryConfig, AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_REMOTING_CONFIG());
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, Object invokedObject)
        {
           return null;
        }

        public override void identifyBackendHost(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException,
            object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
           // Without a URI no backend is identified and nothing is recorded on the exit call.
           string serverHost = GetURI();
            if (serverHost == null)
            {
                return;
            }
            if (_defaultConfigAsIs)
            {
                if (_discoveryConfig != null)
                {
                    // Assumes the list has at least one entry and takes the first as the default
                    // configuration.
                    exitCall.setMatchedConfig(_discoveryConfig[0]);
                }
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, serverHost);
            }
            else
            {
                // The input array has one null slot per identity property of the default Remoting
                // config.
                string[] urlArray = getInputArray();
                _matchedConfig = getMatchedConfig(_discoveryConfig, urlArray, exitCall, invokedObject);
                _cacheKey = getCacheKey(_matchedConfig, urlArray, exitCall, invokedObject);
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, _cacheKey);
            }
        }

        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, Object invokedObject)
        {
            if (bio == null)
            {
                return null;
            }
            string tempvalue = null;
            // Only the URL option has a value. Any other option name (matched case-sensitively),
            // or an empty URI, yields APP_NULL.
            if (bio.getName().Equals("URL"))
            {
                tempvalue = GetURI();
            }
            if (string.IsNullOrEmpty(tempvalue))
            {
                return AFastBackendResolver.APP_NULL;
            }
            return tempvalue;
        }

        public bool SetCorrelationHeader(string header)
        {
            IMethodCallMessage call = GetMessageMethod();
            if (call == null)
            {
                return false;
            }
            // The header goes into the call message's property dictionary under the correlation
            // name, replacing any earlier value. False means there was no call message to carry
            // it.
            call.Properties["ralbevelheader"] = header;
            return true;
        }

        private IMethodCallMessage GetMessageMethod()
        {
            if (_paramValues.Length == 0)
                return null;
            return _paramValues[0] as IMethodCallMessage;
        }

        public string GetURI()
        {
            IMethodCallMessage call = GetMessageMethod();
            return call?.Uri;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETRemoting;
        }

        public override string[] getInputArray()
        {
            return new
                string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_REMOTING_CONFIG().getIdProperties().Length];
        }

        protected internal override ADMap generateIdentifyingProperties(object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue,
            CurrentExitCall exitCall)
        {
            ADHashMap identifyingProperties = new ADHashMap();
            if (_defaultConfigAsIs)
            {
                string serverHost = GetURI();
                // An empty URI leaves the map empty rather than null.
                if (!string.IsNullOrEmpty(serverHost))
                    identifyingProperties["URL"] = serverHost;
            }
            else
            {
                if (_matchedConfig != null)
                {
                    identifyingProperties = (ADHashMap)constructIdentifyingPropertiesMap(new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_REMOTING_CONFIG().getIdProperties().Length], _matchedConfig, exitCall, invokedObject);

                }
                else
                {
                    // Without a matched config this throws, so identifyBackendHost must have found
                    // one first.
                    throw new System.InvalidOperationException("No config matched for Remoting while obtaiing identifying properties");
                }
            }

            return identifyingProperties;
        }

        protected internal override string generateDisplayName(object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue,
            CurrentExitCall exitCall, ADMap identifyingProperties,
            ADMap metaData)
        {
            if (_defaultConfigAsIs)
            {
                return identifyingProperties.get("URL");
            }
            else
            {
                string displayName = null;
                if (_matchedConfig != null)
                {
                    if (identifyingProperties != null && !identifyingProperties.isEmpty())
                    {
                        // The cache key takes precedence, and the friendly name is built only when
                        // the key is null. An empty property map falls back to the config's name,
                        // and no matched config gives null.
                        displayName = _cacheKey ?? generateUserFriendlyBackendName(OrderedOptionList, OptionPrefix, identifyingProperties, _matchedConfig);
                    }
                    else
                    {
                        displayName = _matchedConfig.getName();
                    }
                }
                return displayName;
            }
        }
    }
}
