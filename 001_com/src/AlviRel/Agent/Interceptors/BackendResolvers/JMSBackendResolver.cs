/*
 * Abstract base for messaging backend resolvers. Subclasses read host, destination, destination
 * type and vendor from the intercepted object, and this class turns those values into identifying
 * properties, a cache key and a display name. Discovery configs are kept in static fields, so one
 * setDiscoveryConfig call affects every instance. When isDefaultConfigAsIs reports that the
 * configs match the default .NET JMS config, the destination alone is the cache key and the only
 * property. Otherwise a config is matched on each call and its id properties are filled through
 * getRuntimeValue. identifyBackendHost must run first, because it sets the per-instance
 * matchedConfig and cacheKey that generateIdentifyingProperties and generateDisplayName read.
 */
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    using InvokedObject = Object;
    using ExitPointType = TransactionExitPointType;

    internal abstract class JMSBackendResolver : AFastBackendResolver
    {
        /// <summary>
        /// Property name under which the destination-based cacheKey is stored when the default
        /// config is in use.
        /// </summary>
        private const string Queue = "Queue";

        public abstract string GetHost(object invokedObject);
        public abstract string GetDestination(object invokedObject);
        public abstract string GetDestinationType(object invokedObject);
        public abstract string GetVendor(object invokedObject);

        public static bool JMSSingleThreaded = false;

        /// <summary>
        /// discoveryConfig is the list of configurations that are setup as config bound.
        /// </summary>
        private static volatile IList<AgentBackendDiscoveryConfig> discoveryConfig = null;
        private static volatile bool initialized = false;

        private static AgentBackendDiscoveryConfig DEFAULT_DOTNET_JMS_CONFIG =
            new AgentBackendDiscoveryConfig(DefaultDotNetBackendDiscoveryConfigs.dotNetMessagingConfig);

        /// <summary>
        /// we use this to track whether Agent is using default configs only or not
        /// </summary>
        private static bool defaultConfigAsIs = true;

        /// <summary>
        /// Set per call by identifyBackendHost: in default mode it is the first config, otherwise
        /// the result of getMatchedConfig. It is read only by generateIdentifyingProperties.
        /// </summary>
        private AgentBackendDiscoveryConfig matchedConfig = null;

        /// <summary>
        /// Denotes the cacheKey this resolver uses
        /// </summary>
        private string cacheKey = null;

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, InvokedObject invokedObject)
        {
            // No legacy key is produced here; the key comes from identifyBackendHost instead.
            return null;
        }

        public override string[] getInputArray()
        {
            // Returns one null slot per id property of the default .NET JMS config. For example, a
            // config listing four id properties gives a four-element array of nulls.
            return new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_JMS_CONFIG().getIdProperties().Length];
        }

        public override void setDiscoveryConfig(IList<AgentBackendDiscoveryConfig> configs, bool initialize)
        {
        	// Forwards to the static state, so reconfiguring one resolver reconfigures all JMS
        	// resolvers.
        	JMSBackendResolver.setStaticDiscoveryConfig(configs, initialize);
        }

        public static void setStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs, bool initialize)
        {
            JMSBackendResolver.discoveryConfig = discoveryConfigs;
            JMSBackendResolver.initialized = initialize;
            // The default check runs once here, so the per-call paths in identifyBackendHost and
            // generateIdentifyingProperties only test a flag.
            defaultConfigAsIs = isDefaultConfigAsIs(JMSBackendResolver.discoveryConfig, AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_JMS_CONFIG());
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(InvokedObject invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
        {
            ADMap<string, string> nameValuePairs = new ADHashMap<string, string>();
            if (defaultConfigAsIs)
            {
                // Default mode yields a single pair such as {"Queue": "orders"}. The value is null
                // if identifyBackendHost has not set cacheKey.
                nameValuePairs.put(Queue, cacheKey);
            }
            else
            {
                if (matchedConfig != null)
                {
                    nameValuePairs = constructIdentifyingPropertiesMap(
                        new String[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_JMS_CONFIG().getIdProperties().Length], matchedConfig, exitCall,
                        invokedObject);
                }
                else
                {
                    // Non-default mode cannot build properties without a config, so a missing
                    // match set by identifyBackendHost surfaces here as an exception.
                    throw new InvalidOperationException(" No config matched for JMS and we are trying to get identifying properties");
                }
            }
            return nameValuePairs;
        }


        /// <summary>
        /// Prepares property value for the key
        /// </summary>
        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, InvokedObject invokedObject)
        {
            // A null option yields null rather than APP_NULL.
            if (bio == null)
            {
                return null;
            }
            String value = null;
            // Each known option name maps to one abstract getter. Unrecognised names leave value
            // null, so they end up as APP_NULL.
            switch (bio.getName())
            {
                case "Host":
                    value = GetHost(invokedObject);
                    break;
                case "Destination":
                    value = GetDestination(invokedObject);
                    break;
                case "DestinationType":
                    value = GetDestinationType(invokedObject);
                    break;
                case "Vendor":
                    value = GetVendor(invokedObject);
                    break;
                default:
                    break;
            }
            // Both null and empty results are replaced, so the controller never receives an empty
            // value.
            if (string.IsNullOrEmpty(value))
            {
                // Controller does not accept nulls
                value = APP_NULL;
            }
            return value;
        }

        /// <summary>
        /// Identify backend host, and extract backend information from invokedObject.
        /// </summary>
        public override void identifyBackendHost(
            InvokedObject invokedObject,
            string className,
            string methodName,
            object[] paramValues,
            Exception thrownException,
            object returnValue,
            IRequestDataStore exitCallTracker,
            CurrentExitCall exitCall)
        {

            ILogger _logger = baseClassLogger;

            // This guard must come before discoveryConfig[0] below. An empty list logs a warning
            // and leaves matchedConfig and cacheKey as they were.
            if (discoveryConfig == null || discoveryConfig.Count == 0)
            {
                _logger.Warn($"Illegal State : no configurations defined for {exitCall.getExitType()}");
                return;
            }

            if (defaultConfigAsIs)
            {
                // Default mode skips matching and takes the first config directly.
                matchedConfig = discoveryConfig[0];
                // The destination becomes both the cache key and, through generateDisplayName, the
                // display name.
                cacheKey = GetDestination(invokedObject);

                exitCall.setMatchedConfig(matchedConfig);
            }
            else
            {
                // A fresh array is shared by the matching step and the key-building step.
                string[] inputArray = getInputArray();
                // match configuration
                matchedConfig = getMatchedConfig(discoveryConfig, inputArray, exitCall, invokedObject);
                cacheKey = getCacheKey(matchedConfig, inputArray, exitCall, invokedObject);
            }
            // findBackendInfo receives the cacheKey chosen by whichever branch ran.
            findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, cacheKey);
        }

        protected internal override String generateDisplayName(
            object invokedObject,
            string className,
            string methodName,
            object[] paramValues,
            Exception thrownException,
            object returnValue,
            CurrentExitCall exitCall,
            ADMap<string, string> identifyingProperties,
            ADMap<string, string> metaData)
        {
            // The display name is exactly the cacheKey, so in default mode it is the destination
            // string.
            return cacheKey;
        }

        protected JMSBackendResolver() : base() { }

        protected internal override ExitPointType? getExitPointType()
        {
            // Subclasses override this when their exits report a different type.
            return ExitPointType.JMS;
        }
    }
}
