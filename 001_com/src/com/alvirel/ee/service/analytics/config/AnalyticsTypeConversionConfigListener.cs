using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;

using System.Collections.Generic;
using System;

namespace com.alvirel.ee.service.analytics.config
{
	/// <summary>
	/// The purpose of this listener is to be notified any time we receive a potentially new 
	/// version of the type conversion configuration.  The timestamp of the received configuration is
	/// saved and all listeners who are listening for type conversion configurations are notified.
	/// </summary>
	public class AnalyticsTypeConversionConfigListener : IServiceConfigListener
	{
		//Config name used in logging 
		public static readonly string CONFIG_NAME = ReflectionUtility.getClassSimpleName(typeof(AnalyticsTypeConversionConfigListener));

		//Service name used in logging 
		internal const string SERVICE_NAME = "AnalyticsTypeConversion"; //$NON-NLS-1$

		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.CONFIG." + CONFIG_NAME);


		/// <summary>
		/// Built once per class and read-only afterwards; only TYPE_CONVERSION has an extractor, so
		/// any other key in the listener map is skipped with a warning.
		/// </summary>
		private static readonly ADMap<ConfigProperty?, FieldExtractor> FIELD_EXTRACTORS = createFieldExtractors();

		/// <summary>
		/// Sent to the controller to ask for the full configuration rather than only changes since
		/// a known version.
		/// </summary>
		private const long PROP_DEFAULT_TIMESTAMP = -1;

		//
		// Non-static section
		//

		//The config listener map which keys are the config properties we care about, and the value is the listener we must notify.
		private readonly ADMap<ConfigProperty? , IAnalyticsConfigListener> configListeners;

		//The latest version of the type conversion config version we recieved from the controller. 
		private long analyticsTypeConversionConfigTimestamp;

		/// <param name="configListeners">a map of configuration listeners, where the keys are ConfigProperty enums 
		/// indicating the properties in which the value (IAnalyticsConfigListener) wants to be notified of changes.  If this parameter is null empty
		/// map will be used.
		/// </param>
		public AnalyticsTypeConversionConfigListener(ADMap<ConfigProperty? , IAnalyticsConfigListener> configListeners)
		{
			// A null argument becomes an empty map so later calls never need a null check; a given
			// map is wrapped read-only so listeners cannot be added after construction.
			this.configListeners = (configListeners == null) ? CollectionHelper.emptySerializableMap<ConfigProperty?, IAnalyticsConfigListener>() : CollectionHelper.unmodifiableMap(configListeners);
			this.analyticsTypeConversionConfigTimestamp = PROP_DEFAULT_TIMESTAMP;

		}

		private static ADMap<ConfigProperty?, FieldExtractor> createFieldExtractors()
		{
			ADMap<ConfigProperty?, FieldExtractor> fieldExtractors = new ADHashMap<ConfigProperty?, FieldExtractor>();
			fieldExtractors.put(ConfigProperty.TYPE_CONVERSION, new TypeConversionConfigurationsExtractor());
			return CollectionHelper.unmodifiableMap(fieldExtractors);
		}

		/// <summary>
		/// Reports which configuration version this agent holds; a full update request sends -1 in
		/// place of the saved timestamp so the controller resends everything.
		/// </summary>
		public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
		{
			if (appAgentConfigRequest.isFullConfigUpdateRequested())
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace(System.String.Format("Full config update requested, setting timestamp for Analytics Type Conversion configuration request to: [{0}]", PROP_DEFAULT_TIMESTAMP));
				}
				appAgentConfigRequest.setAnalyticsBTTypeConversionConfigTimestamp(PROP_DEFAULT_TIMESTAMP);
			}
			else
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace(System.String.Format("Setting timestamp for Analytics type conversion configuration request to: [{0}]", analyticsTypeConversionConfigTimestamp));
				}

				appAgentConfigRequest.setAnalyticsBTTypeConversionConfigTimestamp(analyticsTypeConversionConfigTimestamp);
			}
		}

		/// <summary>
		/// A null configuration means nothing changed, so the saved timestamp is kept and no
		/// listener is called.
		/// </summary>
		public virtual void serviceConfigChanged(IAppAgentConfigurationRequest configResponse)
		{
			// 1 check if we have to do any work
			AnalyticsBTTypeConversionConfigs typeConversionConfig = configResponse.getAnalyticsBTTypeConversionConfig();
			if (typeConversionConfig == null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("No new Analytics Type Conversion configurations were retrieved from the Controller");
				}
				return;
			}

			// Save the configuration timestamp on Analytics Type Conversion
			this.analyticsTypeConversionConfigTimestamp = typeConversionConfig.getAnalyticsTypeConversionConfigTimestamp();

			if (logger.IsDebugEnabled)
			{
				logger.Debug(System.String.Format("The following Analytics Type Conversion configurations were retrieved from the Controller: [{0}]", typeConversionConfig));
			}

			// The timestamp is already saved at this point, so an agent with no listeners still
			// reports the newest version and is not sent the same configuration again.
			if (configListeners.isEmpty())
			{
				logger.Info("No listeners are currently registered on the Analytics Type Conversion configuration properties");
				return;
			}

			// 2 notify interested listeners

			logger.Info("********** Started applying Analytics Type Conversion properties from Controller *************");

			foreach (ConfigProperty? configListenerKey in configListeners.Keys)
			{
				ConfigProperty feature = (ConfigProperty)configListenerKey;
				// The name is handed to the listener along with the value so one listener can tell
				// which property changed.
				string propertyName = EnumHelper.getName((int)feature, configListenerKey);

				FieldExtractor fieldExtractor = FIELD_EXTRACTORS.get(feature);
				if (fieldExtractor == null)
				{
					logger.Warn(System.String.Format("Could not find field extractor for configuration property: [{0}]", propertyName));
					continue;
				}

				// The extracted list goes to the listener as is, and may be null if the controller
				// sent none.
				IList<AnalyticsBTTypeConversionConfig> value = fieldExtractor.extract(typeConversionConfig);

				if (logger.IsDebugEnabled)
				{
					logger.Debug(System.String.Format("Notifying listener for service [{0}] and property [{1}] with new property value [{2}]", SERVICE_NAME, propertyName, CollectionHelper.asList(value)));
				}

				// Every key is notified, in the order the map yields its keys.
				configListeners.get(feature).typeConversionConfigChanged(propertyName, value);
			}

			logger.Info("--------- Finished applying Analytics Type Conversion properties from Controller ------------"
			+ "\n");
		}

		/// <summary>
		/// <para>This enum contains all the possible properties relevant to type conversion configuration.
		/// In addition, while looping through the list of listeners, the listener key is used to
		/// notify specific listener that it should read a new value for its property.
		/// </para></summary>
		public enum ConfigProperty
		{
			// mapping from list of configuration in Type Conversion Config
			TYPE_CONVERSION
		}

		// 
		// private classes
		// 

		/// <summary>
		/// <para>This helper interface is used to extract a configuration field from the Type conversion Config.
		/// </para>
		/// </summary>
		private interface FieldExtractor
		{

			/// <summary>
			/// <para>This method is expected to return a type coonversion config from Type Conversion configuration.
			/// </para>
			/// </summary>
			/// <returns> the type conversion config. </returns>
			IList<AnalyticsBTTypeConversionConfig> extract(AnalyticsBTTypeConversionConfigs typeConversionConfig);
		}
		/// <summary>
		/// Returns the controller's list of type conversion entries unchanged.
		/// </summary>
		private class TypeConversionConfigurationsExtractor : FieldExtractor
		{
			public virtual IList<AnalyticsBTTypeConversionConfig> extract(AnalyticsBTTypeConversionConfigs typeConversionConfig)
			{

				return typeConversionConfig.getAnalyticsTypeConfigs();
			}
		}
	}
}
