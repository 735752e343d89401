/*
 * Resolves NetViz configuration values from several sources. readDSProperty tries a node property
 * from the dynamic service manager first, then falls back to readProperty. readProperty tries a
 * mapped system property, then the supplied map, with the caller's default last. The static table
 * maps configuration names to system property names. A QE mode flag, read once at construction,
 * forces socket instrumentation on.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.service.netviz.config.properties
{
	public class NetVizPropertyReader
	{
		public NetVizPropertyReader(IDynamicServiceManager dynamicServiceManager)
		{
			this.dynamicServiceManager = dynamicServiceManager;
			// QE mode is on only when the variable is exactly "true". Any other value, or an unset
			// variable, leaves it off.
			if ("true".Equals(Environment.GetEnvironmentVariable("ENABLE_NETVIZ_QE_MODE")))
			{
				netvizQeModeEnabled = true;
				return;
			}
			netvizQeModeEnabled = false;
		}

		public virtual string getValueFromNodePropertyIfAvailable(string name)
		{
			// Without a service manager, node properties count as absent and readDSProperty falls
			// through to readProperty.
			if (dynamicServiceManager != null)
			{
				return dynamicServiceManager.getNodeProperty(name);
			}
			return null;
		}

		public virtual string readDSProperty(string name, string defaultValue, ADMap<string, string> allProperties)
		{
			string value = getValueFromNodePropertyIfAvailable(name);
			if (value == null)
			{
				value = readProperty(name, defaultValue, allProperties);
			}
			return value;
		}

		public virtual string readProperty(string name, ADMap<string, string> allProperties)
		{
			// A null or empty name yields "" rather than null, so the defaulting overload returns
			// "" instead of its default.
			if (name == null || name.Length == 0)
			{
				return "";
			}
			// Only names listed in ENV_NAME_BY_PROPERTY can be overridden; a set system property
			// wins over the map entry.
			string systemPropertyName = ENV_NAME_BY_PROPERTY.get(name);
			if (systemPropertyName != null)
			{
				string property = SystemUtils.getProperty(systemPropertyName);
				if (property != null)
				{
					return property;
				}
			}
			// Null when the map lacks the name, which lets the defaulting overload substitute its
			// default.
			return allProperties.get(name);
		}

		public virtual string readProperty(string name, string defaultValue, ADMap<string, string> allProperties)
		{
			string value = readProperty(name, allProperties);
			if (value == null)
			{
				return defaultValue;
			}
			return value;
		}

		public virtual bool readSocketInstrumentationPropertyValue()
		{
			if (isNetvizQeModeEnabled())
			{
				return true;
			}
			// Defaults to enabled except on .NET agents. The "socket-enabled" node property is
			// parsed with the system property value, or this default, as the fallback.
			bool defaultEnabled = true;
			if (AgentProperties.getInstance().isDotNet())
			{
				defaultEnabled = false;
			}
			return StringOperations.safeParseBoolean(dynamicServiceManager.getNodeProperty("socket-enabled"), SystemUtils.getPropertyAsBool("alvirel.socket.collection.bci.enable", defaultEnabled));
		}

		public virtual bool isNetvizQeModeEnabled()
		{
			return netvizQeModeEnabled;
		}

		public virtual void setDynamicServiceManager(IDynamicServiceManager dynamicServiceManager)
		{
			this.dynamicServiceManager = dynamicServiceManager;
		}

		static NetVizPropertyReader()
		{
			ENV_NAME_BY_PROPERTY = new ADHashMap<string, string>();
			// Each key is a name looked up by readProperty; each value is the system property name
			// read through SystemUtils.getProperty.
			ENV_NAME_BY_PROPERTY.put("netviz.config.refresh.interval.millis", "ALVIREL_NETVIZ_CONFIG_REFRESH_INTERVAL_SECONDS");
			ENV_NAME_BY_PROPERTY.put("netviz.agent.host.address", "ALVIREL_NETVIZ_AGENT_HOST");
			ENV_NAME_BY_PROPERTY.put("netviz.agent.api.service.port", "ALVIREL_NETVIZ_AGENT_PORT");
			ENV_NAME_BY_PROPERTY.put("netviz.agent.rest.request.timeout.millis", "ALVIREL_NETVIZ_AGENT_REQUEST_TIMEOUT_MILLIS");
			ENV_NAME_BY_PROPERTY.put("netviz.agent.api.asyncrequest.timeout.millis", "ALVIREL_NETVIZ_AGENT_ASYNC_REQUEST_TIMEOUT_MILLIS");
			ENV_NAME_BY_PROPERTY.put("netviz.agent.max.connections", "ALVIREL_NETVIZ_AGENT_MAX_CONNECTIONS");
			ENV_NAME_BY_PROPERTY.put("netviz.max.flowgroup", "ALVIREL_NETVIZ_MAX_FLOWGROUPS");
			ENV_NAME_BY_PROPERTY.put("netviz.max.callchainsegment", "ALVIREL_NETVIZ_MAX_CALLCHAINSEGMENTS");
			ENV_NAME_BY_PROPERTY.put("netviz.max.linkids", "ALVIREL_NETVIZ_MAX_LINKS");
			ENV_NAME_BY_PROPERTY.put("netviz.appassist.enabled", "ALVIREL_NETVIZ_APPASSIST_ENABLED");
		}

		private static readonly ADMap<string, string> ENV_NAME_BY_PROPERTY;

		private IDynamicServiceManager dynamicServiceManager;

		private static NetVizPropertyReader netVizPropertyReader;

		private readonly bool netvizQeModeEnabled;
	}
}
