/*
 * Identifies the backend behind a WCF Data Service call by taking the service's BaseUri once, in
 * the constructor. The discovery config list and the default-mode flag are static and shared, and
 * SetStaticDiscoveryConfig replaces both together. In default mode the remote address alone is
 * both the identity and the display name. Otherwise identifyBackendHost stores a matched config
 * and a cache key, which generateIdentifyingProperties and generateDisplayName then read, so
 * identifyBackendHost must run first on each instance.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal class WCFDSResolver : AFastBackendResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFDSResolver");
        /// <summary>
        /// The array order is what generateUserFriendlyBackendName receives, and the names match
        /// the options that getRuntimeValue recognises.
        /// </summary>
        private static readonly string[] OrderedOptionList = new string[]
        {
            "Remote Address", // 0
            "URL", // 1
            "Host", // 2
            "Port" //3
        };

        /// <summary>
        /// This array runs parallel to OrderedOptionList with one slot per option; nothing in this
        /// class fills it.
        /// </summary>
        private static readonly string[] OptionPrefix = new string[OrderedOptionList.Length];

        //zero config off the shelf
        private static bool _defaultConfigAsIs = true;
        /// <summary>
        /// Volatile so that a resolver on another thread sees a list swapped in by
        /// SetStaticDiscoveryConfig.
        /// </summary>
        private static volatile IList<AgentBackendDiscoveryConfig> _discoveryConfig;
        /// <summary>
        /// Per-instance results of identifyBackendHost in configured mode; they stay null in
        /// default mode.
        /// </summary>
        private AgentBackendDiscoveryConfig _matchedConfig;
        private string _cacheKey;
        private Uri _uri;
        private const string BaseUriGetter = "BaseUri";
        private bool _lastUriGetterFailed = false;
        public readonly String Action = "WCF Data Service";

        public WCFDSResolver(Object invokedObject, Object[] paramValues)
        {
            SetUriValue(invokedObject, paramValues);
        }

        /// <summary>
        /// Setting the list and recomputing the flag in one call keeps the mode consistent with the
        /// list.
        /// </summary>
        public static void SetStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs)
        {
            _discoveryConfig = discoveryConfigs;

            // True when the new list matches the default WCF config, which switches every resolver
            // to remote-address mode.
            _defaultConfigAsIs = isDefaultConfigAsIs(_discoveryConfig,
                    AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WCF_CONFIG());
        }

        public override String getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio,
            CurrentExitCall exitCall, object invokedObject)
        {
            // A null option returns plain null, not APP_NULL.
            if (bio == null)
            {
                return null;
            }
            string output = null;
            // Names are compared case-sensitively; an unrecognised name leaves output null.
            if (bio.getName().Equals("Remote Address"))
            {
                output = GetRemoteAddress();
            }
            else if (bio.getName().Equals("Host"))
            {
                output = Uri.Host;
            }
            else if (bio.getName().Equals("Port"))
            {
                output = Uri.Port.ToString();
            }
            else if (bio.getName().Equals("URL"))
            {
                output = Uri.AbsoluteUri;
            }
            
            // Null or empty results become APP_NULL, so a missing URI or an unknown option still
            // yields a value.
            return string.IsNullOrEmpty(output) ? APP_NULL : output;
        }

        public override String[] getInputArray()
        {
            // A fresh array of nulls, sized to the number of id properties in the default WCF
            // config.
            return new String[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WCF_CONFIG().getIdProperties().Length];
        }

        public override String getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        public override void identifyBackendHost(Object invokedObject, String className, String methodName,
            Object[] paramValues, Exception thrownException, Object returnValue, IRequestDataStore exitCallTracker,
            CurrentExitCall exitCall)
        {
            // In default mode the first config in the list is marked as matched, and the remote
            // address is passed in the argument position where the configured branch passes the
            // cache key.
            if (_defaultConfigAsIs)
            {
                //it matches the first config - which should always be the configurable path. This ensures 
                // that the first entry of the config is the default if BIH is not configured yet
                if (_discoveryConfig != null)
                {
                    exitCall.setMatchedConfig(_discoveryConfig[0]);
                }
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall,
                GetRemoteAddress());
            }
            else
            {
                // The same inputs array goes to both getMatchedConfig and getCacheKey, so both see
                // the same per-call state.
                String[] inputs = getInputArray();
                _matchedConfig = getMatchedConfig(_discoveryConfig, inputs, exitCall, invokedObject);
                _cacheKey = getCacheKey(_matchedConfig, inputs, exitCall, invokedObject);
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, _cacheKey);
            }
        }

        protected internal override com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType? getExitPointType()
        {
            return com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType.WCF;
        }

        protected internal override com.alvirel.ee.util.csspecific.collections.ADMap<String, String> generateIdentifyingProperties(Object invokedObject, String className, String methodName,
            Object[] paramValues, Exception thrownException, Object returnValue, CurrentExitCall exitCall)
        {
            com.alvirel.ee.util.csspecific.collections.ADHashMap<String, String> identifyingPropertiesMap = new com.alvirel.ee.util.csspecific.collections.ADHashMap<String, String>();
            // In default mode the identity is the single Remote Address entry.
            if (_defaultConfigAsIs)
            {
                identifyingPropertiesMap["Remote Address"] = GetRemoteAddress();
            }
            else if (_matchedConfig != null)
            {
                // The cast throws InvalidCastException if the returned map is not an ADHashMap.
                identifyingPropertiesMap = (com.alvirel.ee.util.csspecific.collections.ADHashMap<String, String>)constructIdentifyingPropertiesMap(new String[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WCF_CONFIG().getIdProperties().Length], _matchedConfig, exitCall, invokedObject);
            }
            else
            {
                // This is reached in configured mode when no config matched, or when
                // identifyBackendHost was not called first.
                throw new InvalidOperationException("No config matched for WCFDS and we are trying to get identifying properties");
            }
            return identifyingPropertiesMap;
        }

        protected internal override String generateDisplayName(Object invokedObject, String className,
            String methodName, Object[] paramValues, Exception thrownException, Object returnValue,
            CurrentExitCall exitCall, com.alvirel.ee.util.csspecific.collections.ADMap<String, String> identifyingProperties, com.alvirel.ee.util.csspecific.collections.ADMap<String, String> metaData)
        {
            if (_defaultConfigAsIs)
            {
                // This reads back the entry that generateIdentifyingProperties stored in default
                // mode.
                return identifyingProperties.get("Remote Address");
            }

            string displayName = null;
            if (_matchedConfig != null)
            {
                if (identifyingProperties != null && !identifyingProperties.isEmpty())
                {
                    // A non-null cache key is used directly; only a null key leads to a name built
                    // from the ordered options and the matched config.
                    displayName =
                        _cacheKey ??
                        generateUserFriendlyBackendName(OrderedOptionList, OptionPrefix, identifyingProperties, _matchedConfig);
                }
                else
                {
                    // With no identifying properties the backend is named after the matched config
                    // itself.
                    displayName = _matchedConfig.getName();
                }
            }

            // This stays null when no config matched.
            return displayName;
        }

        private Uri Uri => _uri;

        private void SetUriValue(Object invokedObject, Object[] paramValues)
        {
            // With exactly two parameters the service object is the first argument; otherwise it
            // is the invoked object.
            var webService = paramValues.Length == 2 ? paramValues[0] : invokedObject;

            // The value is read through a getter delegate for BaseUri; "as Uri" turns a non-Uri
            // result into null.
            _uri =
                DynamicMethodUtils.InitOnceGetterDelegateCache<object, object>(webService, BaseUriGetter)
                    .Call(webService) as Uri;

            // A missing URI is logged as a warning only when the previous lookup on this instance
            // succeeded.
            if (_uri == null)
            {
                if (!_lastUriGetterFailed)
                {
                    Log.Warn("Failed to get URI for WCF Call");
                    _lastUriGetterFailed = true;
                }
            }
            else
            {
                _lastUriGetterFailed = false;
            }
        }

        public String GetRemoteAddress()
        {
            // OriginalString keeps the URI text as it was given; this returns null when no URI was
            // found.
            return Uri?.OriginalString;
        }
    }
}
