/*
 * Tracks the analytics dynamic service settings sent by the controller and forwards each changed
 * setting to the listener registered for it. Outgoing configuration requests carry the last known
 * config timestamp, or -1 on a full update, plus a fixed set of feature flags. The first such
 * request also unlocks the handling of responses. On each response, serviceConfigChanged stores
 * the new timestamp, and refreshServiceProperties turns each registered property into a string
 * through its extractor and calls the listener only when that string differs from the one last
 * delivered. reset drops the timestamp and the delivered values, so the next response is compared
 * afresh.
 */
using AlviRel.Log;

using System;
using ILogger = AlviRel.Log.ILogger;

namespace com.alvirel.ee.service.analytics.config
{
    using IServiceConfigListener = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IServiceConfigListener;

    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
    using EqualsUtil = com.alvirel.ee.util.collections.EqualsUtil;
    using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
    using com.alvirel.ee.util.csspecific.collections;

    /// <summary>
    /// The IServiceConfigListener for Analytics Dynamic Service. 
    /// This class combines the collection of FieldExtractors and IAnalyticsConfigListeners to create a full configuration listener system.
    /// </summary>
    public class AnalyticsDynamicServiceConfigListener : IServiceConfigListener
	{
		public const string SERVICE_NAME = "AnalyticsDynamicService"; 
		/// <summary>
		/// -1 stands for no config received yet; it is sent on a full update and after reset.
		/// </summary>
		private const long DEFAULT_CONFIG_TIMESTAMP = -1L;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.AnalyticsDynamicServiceConfigListener");


		/// <summary>
		/// Maps each of the five ConfigProperty values to the extractor that reads it from a
		/// controller DTO; built once in the static constructor, wrapped unmodifiable and shared by
		/// every instance.
		/// </summary>
		private static readonly ADMap<ConfigProperty?, FieldExtractor> FIELD_EXTRACTORS;
		static AnalyticsDynamicServiceConfigListener()
		{
			ADMap<ConfigProperty?, FieldExtractor> fieldExtractors = new ADHashMap<ConfigProperty?, FieldExtractor>();
			fieldExtractors.put(ConfigProperty.ENABLED, new EnabledFieldExtractor());
            fieldExtractors.put(ConfigProperty.AUTO_DATA_COLLECTION, new AutoDataCollectionEnabledFieldExtractor());
			fieldExtractors.put(ConfigProperty.EVENT_SERVICE_URL, new EventServiceURLFieldExtractor());
			fieldExtractors.put(ConfigProperty.GLOBAL_ACCOUNT_NAME, new GANFieldExtractor());
			fieldExtractors.put(ConfigProperty.ACCOUNT_ACCESS_KEY, new AccountAccessKeyFieldExtractor());

			FIELD_EXTRACTORS = CollectionHelper.unmodifiableMap(fieldExtractors);
		}

		/// <summary>
		/// Last string delivered to each property's listener, written only after the listener
		/// returns; a property absent here has not been delivered since construction or the last
		/// reset.
		/// </summary>
		private ADMap<ConfigProperty?, string> lastConfigPropertiesFromController = CollectionHelper.createCopyOnWriteMap<ConfigProperty?, string>();

		/// <summary>
		/// Timestamp of the last config received; sent back on requests that are not full updates.
		/// </summary>
		private long analyticsDynamicServiceConfigTimestamp = DEFAULT_CONFIG_TIMESTAMP;

		/// <summary>
		/// Fixed at construction; its keys decide which properties are extracted and compared at
		/// all.
		/// </summary>
		private readonly ADMap<ConfigProperty?, IAnalyticsConfigListener> propertyListeners;

		private readonly ADMap<string, bool?> supportedFeatures;

		/// <summary>
		/// Set by the first updateAppAgentConfigurationRequest and not cleared by reset; until it
		/// is set, serviceConfigChanged drops every response.
		/// </summary>
		private bool isADSInitializationComplete;

		public AnalyticsDynamicServiceConfigListener(ADMap<ConfigProperty?, IAnalyticsConfigListener> propertyListeners)
		{
			// A null map becomes an empty one, so refreshServiceProperties later logs and returns
			// instead of failing.
			if (propertyListeners == null)
			{
				this.propertyListeners = CollectionHelper.emptySerializableMap<ConfigProperty?, IAnalyticsConfigListener>();
			}
			else
			{
				this.propertyListeners = CollectionHelper.unmodifiableMap(propertyListeners);
			}
			// Feature flags added to every outgoing request.
			supportedFeatures = new ADHashMap<string, bool?>();
			supportedFeatures.put("analytics-bt-type-conversion", true);
            supportedFeatures.put("agentless-analytics-v1", true);
            supportedFeatures.put("auto-data-collection-v1", true);
        }

		public virtual void updateAppAgentConfigurationRequest(com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest appAgentConfigRequest)
		{
			// A full update always sends -1 and leaves the stored timestamp untouched, so a later
			// partial request still sends the real one.
			if (appAgentConfigRequest.isFullConfigUpdateRequested())
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"Full config update requested, setting timestamp for Analytics Dynamic Service configuration request to: [{DEFAULT_CONFIG_TIMESTAMP}]");
				}
				appAgentConfigRequest.setAnalyticsDynamicServiceConfigTimestamp(DEFAULT_CONFIG_TIMESTAMP);
			}
			else
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"Setting timestamp for Analytics Dynamic Service configuration request to: [{analyticsDynamicServiceConfigTimestamp}]");
				}
				appAgentConfigRequest.setAnalyticsDynamicServiceConfigTimestamp(analyticsDynamicServiceConfigTimestamp);
			}
			appAgentConfigRequest.addOrUpdateSupportedFeatures(supportedFeatures);
			// Set only after the request is filled in; from then on serviceConfigChanged accepts
			// responses.
			isADSInitializationComplete = true;
		}

		public virtual void serviceConfigChanged(com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest configResponse)
		{
			if (!isADSInitializationComplete)
			{
				logger.Debug("Ignore any config received before the ADS initialization is complete");
				return;
			}

			com.alvirel.ee.controller.api.dto.AnalyticsDynamicServiceConfig dynamicServiceConfig = configResponse.getAnalyticsDynamicServiceConfig();
			if (dynamicServiceConfig == null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("No new Analytics Dynamic Service configurations were retrieved from the Controller");
				}
				return;
			}

			// Stored before the refresh, so the next request reports it even if a listener throws
			// during the refresh.
			analyticsDynamicServiceConfigTimestamp = dynamicServiceConfig.getAnalyticsDynamicServiceConfigTimestamp();
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"The following Analytics Dynamic Service configurations were retrieved from the Controller: [{dynamicServiceConfig}]");
			}

			refreshServiceProperties(dynamicServiceConfig);
		}

		private void refreshServiceProperties(com.alvirel.ee.controller.api.dto.AnalyticsDynamicServiceConfig dynamicServiceConfig)
		{
			logger.Info("Analytics Dynamic Service configuration listener received new properties from the Controller, starting refresh operation.");

			if (propertyListeners.isEmpty())
			{
				logger.Info("No listeners are currently registered on the Analytics Dynamic Service configuration properties");
				return;
			}

			logger.Info("********** Started applying Analytics Dynamic Service properties from Controller *************");
			// Only properties with a registered listener are read; a key missing from
			// FIELD_EXTRACTORS is logged and skipped.
			foreach (ConfigProperty? property in propertyListeners.Keys)
			{
				FieldExtractor fieldExtractor = FIELD_EXTRACTORS.get(property);
				if (fieldExtractor == null)
				{
				    logger.Warn($"Could not find field extractor for configuration property: [{EnumHelper.getName((int)property.Value, property)}]");
				}
				else
				{
					string @lastConfigProp = lastConfigPropertiesFromController.get(property);
                    string newConfigProp = fieldExtractor.extract(dynamicServiceConfig);
					// Example: last "True" and new "True" skips; new "False" notifies and records
					// "False". The listener runs before the value is recorded, so if it throws,
					// the value stays unrecorded and the remaining properties wait for the next
					// response.
					if (!EqualsUtil.safeCompareStrings(@lastConfigProp, newConfigProp))
					{
						if (logger.IsDebugEnabled)
						{
							// The access key is masked in the log; other values are logged as they
							// are.
							string loggedValue = property == ConfigProperty.ACCOUNT_ACCESS_KEY ? "****" : newConfigProp;
							logger.Debug($"Notifying listener for service [{SERVICE_NAME}] and property [{EnumHelper.getName((int)property.Value, property)}] with new property value [{loggedValue}]");
						}
						propertyListeners.get(property).adsConfigChanged(EnumHelper.getName((int)property.Value, property), newConfigProp, dynamicServiceConfig);
                        lastConfigPropertiesFromController.put(property, newConfigProp);
					}
				}
			}
			logger.Info("--------- Finished applying Analytics Dynamic Service properties from Controller ------------\n");
		}

		/// <summary>
		/// Resets the timestamp of the config to default.
		/// Useful when the agent connects to a different controller (after a previously disconnect).
		/// </summary>
		public virtual void reset()
		{
			// With the delivered values cleared, the next response compares each property against
			// an absent entry rather than against values from an earlier controller.
			analyticsDynamicServiceConfigTimestamp = DEFAULT_CONFIG_TIMESTAMP;
			lastConfigPropertiesFromController.clear();
		}

		private class EnabledFieldExtractor : FieldExtractor
		{
			public virtual string extract(com.alvirel.ee.controller.api.dto.AnalyticsDynamicServiceConfig dynamicServiceConfig)
			{
				// Convert.ToString renders the flag as text, for example a boolean true as "True",
				// so changes are detected on that text.
				return Convert.ToString(dynamicServiceConfig.getEnabled());
			}
		}

		private class AutoDataCollectionEnabledFieldExtractor : FieldExtractor
        {
			public virtual string extract(com.alvirel.ee.controller.api.dto.AnalyticsDynamicServiceConfig dynamicServiceConfig)
			{
				return Convert.ToString(dynamicServiceConfig.getAutoDataCollection());
			}
		}

		private class EventServiceURLFieldExtractor : FieldExtractor
        {
			public virtual string extract(com.alvirel.ee.controller.api.dto.AnalyticsDynamicServiceConfig dynamicServiceConfig)
			{
				// A null URL becomes "", so null and empty count as the same value and the
				// listener receives "" instead of null.
				return (dynamicServiceConfig.getEventServiceURL() != null ? dynamicServiceConfig.getEventServiceURL() : "");
			}
		}

		private class GANFieldExtractor : FieldExtractor
        {
			public virtual string extract(com.alvirel.ee.controller.api.dto.AnalyticsDynamicServiceConfig dynamicServiceConfig)
			{
				return (dynamicServiceConfig.getGlobalAccountName() != null ? dynamicServiceConfig.getGlobalAccountName() : "");
			}
		}

		private class AccountAccessKeyFieldExtractor : FieldExtractor
        {
			public virtual string extract(com.alvirel.ee.controller.api.dto.AnalyticsDynamicServiceConfig dynamicServiceConfig)
			{
				return (dynamicServiceConfig.getAccessKey() != null ? dynamicServiceConfig.getAccessKey() : "");
			}
		}

		// Enum with all possible properties, dynamic changes to any of these properties will be sent to the agent
		public enum ConfigProperty
		{
			ENABLED,
            AUTO_DATA_COLLECTION,
			EVENT_SERVICE_URL,
            GLOBAL_ACCOUNT_NAME,
			ACCOUNT_ACCESS_KEY
		}

		/// <summary>
		/// Each implementation returns a string, so change detection is a plain string comparison.
		/// </summary>
		private interface FieldExtractor
		{
			string extract(com.alvirel.ee.controller.api.dto.AnalyticsDynamicServiceConfig dynamicServiceConfig);
		}
	}
}
