/*
 * Holds one process-wide set of switches that turn off data-capturing agent features, and applies
 * them to configuration received for the agent. propertyChanged parses a comma-separated feature
 * list on its first call only. Later calls are logged and ignored, so a new value takes effect
 * only after a restart. filterConfiguration does nothing until that first parse has happened.
 * After that it edits the request object in place: node properties, the call-graph raw SQL flag,
 * data gatherer lists, custom exit point gatherers and info point configs. An exception during
 * filtering is logged and swallowed, and edits already made stay in place.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	using com.alvirel.ee.agent.commonservices;
	using com.alvirel.ee.rest.controller.request;
	using com.alvirel.ee.rest.controller.request.spi;
	using com.alvirel.ee.util.csspecific.collections;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	using ApplicationConfiguration = com.alvirel.ee.controller.api.dto.ApplicationConfiguration;
	using CallGraphConfiguration = com.alvirel.ee.controller.api.dto.CallGraphConfiguration;
	using CustomExitPointDefinition = com.alvirel.ee.controller.api.dto.CustomExitPointDefinition;
	using InfoPointGathererConfig = com.alvirel.ee.controller.api.dto.InfoPointGathererConfig;
	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
	using ADataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.ADataGathererConfig;
	using HTTPRequestDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.HTTPRequestDataGathererConfig;
	using POJODataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJODataGathererConfig;
	using MethodInvocationDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MethodInvocationDataGathererConfig;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	public class SecurityConfig : IPropertyChangeListener
	{
		public const string DISABLED_FEATURES = "disabled-features";
		private static ILogger logger = new LazyLogger("com.alvirel.SecurityConfig");

		/// <summary>
		/// Shared instance returned by getInstance. propertyChanged calls reset through this field
		/// and then sets single flags on the receiving object; the two are the same object when the
		/// call reaches it through getInstance().
		/// </summary>
		private static readonly SecurityConfig _instance = new SecurityConfig();
		/// <summary>
		/// Becomes true at the end of the first propertyChanged call, and gates both further
		/// property changes and filterConfiguration.
		/// </summary>
		private bool initialized = false;
		/// <summary>
		/// A flag that is true means the feature is disabled; all flags start false, so every
		/// feature is enabled until a property value has been processed.
		/// </summary>
		internal bool logRequestPayloadDisabled = false;
		internal bool rawSQLCaptureDisabled = false;
		internal bool customExitSnapDataDisabled = false;
		internal bool methodInvocationDataGathererDisabled = false;
		internal bool httpDataGathererDisabled = false;
		internal bool infoPointsDisabled = false;

		public static SecurityConfig getInstance()
		{
			return _instance;
		}

		/// <summary>
		/// Sets every flag to the same value, so the callers can start from all enabled or all
		/// blocked before applying single features.
		/// </summary>
		private void reset(bool disable)
		{
			logRequestPayloadDisabled = disable;
			rawSQLCaptureDisabled = disable;
			customExitSnapDataDisabled = disable;
			methodInvocationDataGathererDisabled = disable;
			httpDataGathererDisabled = disable;
			infoPointsDisabled = disable;
		}

		public virtual bool isLogRequestPayloadDisabled()
		{
			return logRequestPayloadDisabled;
		}

		public virtual bool isRawSQLCaptureDisabled()
		{
			return rawSQLCaptureDisabled;
		}

		public virtual bool isCustomExitSnapDataDisabled()
		{
			return customExitSnapDataDisabled;
		}

		public virtual bool isMethodInvocationDataGathererDisabled()
		{
			return methodInvocationDataGathererDisabled;
		}

		public virtual bool isHttpDataGathererDisabled()
		{
			return httpDataGathererDisabled;
		}

		public virtual bool isInfoPointsDisabled()
		{
			return infoPointsDisabled;
		}

		/// <summary>
		/// Synchronized on the instance, so two concurrent first calls cannot both pass the
		/// initialized check and interleave their flag updates.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void propertyChanged(string propertyName, string newPropertyValue)
		{
			// Only the first value is ever applied; for example, a later change from RAW_SQL to
			// ALL is logged at debug level and has no effect.
			if (initialized)
			{
				logger.Debug($"Changing of {propertyName} is not dynamic. Needs a restart");
				return;
			}

			logger.Info($"Processing security properties [{propertyName}] = [{newPropertyValue}]");
			// Uppercasing before splitting makes keyword matching case-insensitive, so raw_sql
			// matches RAW_SQL; each entry is trimmed again in the loop below.
			ADHashSet<string> features = StringOperations.parseCommaSeparatedStringAsSet(StringOperations.toUppercaseEnglishLocale(newPropertyValue));
			// NONE is checked before ALL and wins over it and over any named feature; for example,
			// ALL,NONE leaves everything enabled.
			if (features.isEmpty() || features.contains("NONE"))
			{
				_instance.reset(false);
				// Nothing to process - all features remain enabled
			}
			else if (features.contains("ALL"))
			{
				// block all possible features
				_instance.reset(true);
			}
			else
			{
				// Clearing first means only the listed features end up disabled; for example,
				// RAW_SQL,INFO_POINT disables just raw SQL capture and info points.
				_instance.reset(false);
				foreach (string feature in features)
				{
					string upperFeature = feature.Trim();
					if (upperFeature.Equals("LOG_PAYLOAD"))
					{
						logRequestPayloadDisabled = true;
					}
					else if (upperFeature.Equals("RAW_SQL"))
					{
						rawSQLCaptureDisabled = true;
					}
					else if (upperFeature.Equals("CUSTOM_EXIT_SNAP_DATA"))
					{
						customExitSnapDataDisabled = true;
					}
					else if (upperFeature.Equals("METHOD_INV_DATA_COLLECTOR"))
					{
						methodInvocationDataGathererDisabled = true;
					}
					else if (upperFeature.Equals("HTTP_DATA_COLLECTOR"))
					{
						httpDataGathererDisabled = true;
					}
					else if (upperFeature.Equals("INFO_POINT"))
					{
						infoPointsDisabled = true;
					}
					else
					{
						// An unknown name is logged and skipped, and the valid entries around it
						// still apply.
						logger.Warn($"Invalid key [{upperFeature}] in property {propertyName} - ignored.");
					}
				}
			}
			logger.Info(_instance.ToString());
			initialized = true;
		}

		public override string ToString()
		{
			return "SecurityConfig {logRequestPayloadDisabled=" +
				logRequestPayloadDisabled + ", rawSQLCaptureDisabled=" + rawSQLCaptureDisabled + ", customExitSnapDataDisabled=" +
				customExitSnapDataDisabled + ", methodInvocationDataGathererDisabled=" + methodInvocationDataGathererDisabled + ", httpDataGathererDisabled=" + httpDataGathererDisabled +
				", infoPointsDisabled=" + infoPointsDisabled + " }";
		}

		public virtual bool isInitialized()
		{
			return initialized;
		}

		/// <summary>
		/// Edits the given configuration object in place according to the flags, so the caller sees
		/// the filtered values in that same object.
		/// </summary>
		public virtual void filterConfiguration(IAppAgentConfigurationRequest configResponse)
		{
			try
			{
				if (!isInitialized())
				{
					logger.Debug("SecurityConfig: not initialized");
					return;
				}

				// Node property pairs are rebuilt through a map. Only properties that are present
				// with a value other than false are forced to false; a missing property is not
				// added.
				if (isRawSQLCaptureDisabled() || isLogRequestPayloadDisabled())
				{
					NodeProperties nodeConfig = configResponse.getNodeProperties();
					if (nodeConfig != null)
					{
						ADMap<string, string> props = new ADHashMap<string, string>();
						if (nodeConfig.getNameValuePairs() != null)
						{
							foreach (NameValuePair nameValuePair in nodeConfig.getNameValuePairs())
							{
								props.put(nameValuePair.getName(), nameValuePair.getValue());
							}
						}
						string rawLogPayload = props.@get("log-request-payload");
						// The comparison is case-sensitive, so a value such as False is also
						// rewritten to false.
						if (isLogRequestPayloadDisabled() && rawLogPayload != null && !rawLogPayload.Equals("false"))
						{
							logger.Info("Reset node property log-request-payload to false");
							props.put("log-request-payload", "false");
						}

						string capRawSql = props.@get("capture-raw-sql");
						if (isRawSQLCaptureDisabled() && capRawSql != null && !capRawSql.Equals("false"))
						{
							logger.Info("Reset node property capture-raw-sql to false");
							props.put("capture-raw-sql", "false");
						}

						// Sized by props.Count so that each key fills one slot. The array is
						// rebuilt from the map's keys even when no value changed.
						NameValuePair[] newNameValuePairs = new NameValuePair[props.Count];
						int i = 0;
						foreach (string key in props.Keys)
						{
							newNameValuePairs[i++] = new NameValuePair(key, props.@get(key));
						}

						nodeConfig.setNameValuePairs(newNameValuePairs);
					}
				}

				// Raw SQL is also switched off at application level through the call graph config,
				// separately from the node property handled above.
				if (isRawSQLCaptureDisabled())
				{
					ApplicationConfiguration appConfig = configResponse.getApplicationConfiguration();
					if (appConfig != null)
					{
						CallGraphConfiguration cgConfig = appConfig.getCallGraphConfiguration();
						if (cgConfig != null)
						{
							logger.Info("Disabled raw sql collection");
							cgConfig.setRawSQL(false);
						}
					}
				}

				// Builds a new list that keeps every gatherer except HTTP ones when HTTP
				// collection is off and POJO ones when method invocation collection is off. The
				// list is replaced only when the original collection is non-null.
				if (isHttpDataGathererDisabled() || isMethodInvocationDataGathererDisabled())
				{
					DataGathererConfigs dgConfigs = configResponse.getDataGathererConfigurations();
					if (dgConfigs != null)
					{
						ICollection<ADataGathererConfig> configs = dgConfigs.getDataGathererConfigs();
						List<ADataGathererConfig> newConfigs = new List<ADataGathererConfig>();
						if (configs != null)
						{
							foreach (ADataGathererConfig gathererConfig in configs)
							{
								if (gathererConfig is HTTPRequestDataGathererConfig && isHttpDataGathererDisabled())
								{
									logger.Info($"Disabled http data collector: {gathererConfig.getName()}");
								}
								else if (gathererConfig is POJODataGathererConfig && isMethodInvocationDataGathererDisabled())
								{
									logger.Info($"Disabled method invocation data collector: {gathererConfig.getName()}");
								}
								else
								{
									newConfigs.Add(gathererConfig);
								}
							}
							dgConfigs.setDataGathererConfigs(newConfigs);
						}
					}
				}

				// The custom exit point definitions themselves stay; only the gatherer
				// configurations of their instrumentation points are emptied.
				if (isCustomExitSnapDataDisabled() && configResponse.getCustomExitPointDefinitons() != null)
				{
					logger.Info("Disabling snapshot data collection from custom exit points");
					ICollection<CustomExitPointDefinition> defns = configResponse.getCustomExitPointDefinitons().getDefinitions();
					if (defns != null)
					{
						foreach (CustomExitPointDefinition definition in defns)
						{
							// A definition with no instrumentation point raises an exception here,
							// which the catch below logs, and the remaining filtering steps are
							// skipped.
							definition.getInstrumentationPoint().setDataGathererConfigurations(Array.Empty<MethodInvocationDataGathererConfig>());
						}
					}
				}

				if (isInfoPointsDisabled())
				{
					InfoPointGathererConfigs ipConfigs = configResponse.getInfoPointGathererConfigurations();
					if (ipConfigs != null)
					{
						logger.Info("Disabling information points");
						// Replaced with an empty list rather than null, so consumers still get a
						// collection.
						ipConfigs.setInfoPointGathererConfigs(new List<InfoPointGathererConfig>());
					}
				}

			}
			catch (Exception t)
			{
				// Failures are logged and not rethrown, so the caller carries on with a possibly
				// partly filtered object.
				logger.Warn(t, "Error applying security features");
			}
		}
	}
}
