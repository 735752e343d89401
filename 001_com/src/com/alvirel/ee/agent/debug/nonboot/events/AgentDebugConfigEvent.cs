namespace com.alvirel.ee.agent.debug.nonboot.events
{
	using System;
	using AgentDebugEventBase = com.alvirel.ee.agent.debug.events.AgentDebugEventBase;
	using ConfigurationNotificationPayload = com.alvirel.ee.agent.debug.events.ConfigurationNotificationPayload;
	using NodeProperties = com.alvirel.ee.rest.controller.request.NodeProperties;
	using BTConfigurations = com.alvirel.ee.rest.controller.request.BTConfigurations;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using com.alvirel.ee.util.csspecific.collections;
	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;

	/// <summary>
	/// Event that communicates an agent configuration to an agent.
	/// </summary>
	public class AgentDebugConfigEvent : AgentDebugEventBase
	{

		/// <summary>
		/// Carries agent configuration and node properties in a string-keyed payload, or a status
		/// notification.
		/// </summary>
		private const long serialVersionUID = 3211240954574731526L;

		private bool sync;

		public const int SYNC_TIME_WAIT_MILLIS = 5000;

		/// <summary>
		/// NodeProperties key to nameValuePair index
		/// </summary>
		private ADMap<string, int?> nodePropertyNameToIndexMap;

		/// <summary>
		/// Event of this type indicates some extra agent information.
		/// </summary>
		public const string TYPE_AGENT_CONFIGURATION_RESPONSE = "agent_config_response";
		public const string TYPE_AGENT_CONFIGURATION_REQUEST = "agent_config_request";

		/// <summary>
		/// Events of this type indicate a registration response from the controller.
		/// </summary>
		public const string TYPE_AGENT_REGISTRATION_RESPONSE = "agent_reg_response";
		public const string TYPE_AGENT_REGISTRATION_REQUEST = "agent_reg_request";

		/// <summary>
		/// Configuration Update properties
		/// </summary>
		public const string CONFIGURATION_UPDATE = "agent_config_update";
		public const string CONFIGURATION_UPDATE_SUCCESSFUL = "agent_config_update_successful";
		public const string CONFIGURATION_UPDATE_FAILURE = "agent_config_update_failure";
		public const string CONFIGURATION_UPDATE_APPLIED = "agent_config_applied";
		public const string CONFIGURATION_UPDATE_APPLIED_SUCCESSFUL = "success";
		public const string CONFIGURATION_UPDATE_APPLIED_FAILURE = "failure";

		public const string CONFIGURATION_CORRELATION_ID = "agent_config_correlation_id";

		/// <summary>
		/// A map payload makes the event synchronous, so the sender waits up to
		/// SYNC_TIME_WAIT_MILLIS.
		/// </summary>
		public AgentDebugConfigEvent(string type, ADMap<string, object> payload) : base(type, payload)
		{
			setSync(true);
		}

		/// <summary>
		/// A notification payload is sent without waiting.
		/// </summary>
		public AgentDebugConfigEvent(string type, ConfigurationNotificationPayload value) : base(type, value)
		{
			setSync(false);
		}

		private void setSync(bool value)
		{
			this.sync = value;
		}

		public override bool isSync()
		{
			return sync;
		}

		public override long getSyncWaitTimeMillis()
		{
			return SYNC_TIME_WAIT_MILLIS;
		}

		/// <summary>
		/// Sets every listed timestamp to -1 to mark it as unknown, and sets the flag below, so the
		/// request asks for the full configuration. Throws unless this is a config request or
		/// response.
		/// </summary>
		public virtual void setFullConfigUpdateRequest()
		{
			this.setConfigProperty("account-profile-timestamp", -1L);
			this.setConfigProperty("app-agent-operation-info-timestamp", -1L);
			this.setConfigProperty("application-configuration-timestamp", -1L);
			this.setConfigProperty("background-transactions-timestamp", -1L);
			this.setConfigProperty("bt-config-non-originating-timestamp", -1L);
			this.setConfigProperty("bt-config-timestamp", -1L);
			this.setConfigProperty("cache-configuration-info-timestamp", -1L);
			this.setConfigProperty("custom-exit-point-definition-timestamp", -1L);
			this.setConfigProperty("data-gatherer-config-timestamp", -1L);
			this.setConfigProperty("info-point-gatherer-config-timestamp", -1L);
			this.setConfigProperty("ip-config-time-stamp", -1L);
			this.setConfigProperty("jmx-config-time-stamp", -1L);
			this.setConfigProperty("memory-configuration-info-timestamp", -1L);
			this.setConfigProperty("transaction-config-time-stamp", -1L);
			this.setConfigProperty("full-config-update-requested", true);
		}

		public virtual void setFlushAgent()
		{
			this.setConfigProperty("flush-agent-state", true);
		}

		/// <summary>
		/// Indicate to the agent to disable itself
		/// </summary>
		/// <param name="value"> true to disable, false to enable </param>
		public virtual void setDisableAgent(bool value)
		{
			// The value is stored as a node property, while re-registration below is stored as a
			// config property.
			this.setNodeProperty("disable-agent", Convert.ToString(value));
		}

		/// <summary>
		/// Indicate to the agent to re-register itself.
		/// </summary>
		/// <param name="value"> true to re-register </param>
		public virtual void setReregisterAgent(bool value)
		{
			this.setConfigProperty("app-agent-reregistration", Convert.ToString(value));
		}

		/// <summary>
		/// Configure a set of named BT configurations on the agent
		/// </summary>
		public virtual BTConfigurations getBTConfigurations()
		{
			return (BTConfigurations) getConfigProperty("bt-sla-configuration");
		}

		/// <summary>
		/// A null value is ignored, so it never clears an existing setting.
		/// </summary>
		public virtual void setBTConfiguration(BTConfigurations btSLAConfig)
		{
			if (btSLAConfig == null)
			{
				return;
			}

			this.setConfigProperty("bt-sla-configuration", btSLAConfig);
		}

		public virtual string getMatchPointConfigurations()
		{
			return (string) getConfigProperty("transaction-monitoring-service");
		}
		/// <summary>
		/// A null value is ignored, as in setBTConfiguration.
		/// </summary>
		public virtual void setMatchPointConfigurations(string matchPointXml)
		{
			if (matchPointXml == null)
			{
				return;
			}

			this.setConfigProperty("transaction-monitoring-service", matchPointXml);
		}

		/// <summary>
		/// Get the value of the node property for given nodeKey
		/// </summary>
		/// <param name="nodeKey"> </param>
		/// <returns> </returns>
		public virtual string getNodeProperty(string nodeKey)
		{
			// Returns null for an unknown key. The index cache must match the current array or the
			// wrong pair is read.
			assertAgentConfigEvent();

			if (!getNodePropertyNameToIndexMap().containsKey(nodeKey))
			{
				return null;
			}
			int index = getNodePropertyNameToIndexMap().get(nodeKey).Value;
			return (getNodeProperties().getNameValuePairs()[index].getValue());
		}

		/// <summary>
		/// Set the Node property and return the old value;
		/// </summary>
		/// <param name="nodeKey"> </param>
		/// <param name="nodeValue"> </param>
		/// <returns> </returns>
		public virtual string setNodeProperty(string nodeKey, string nodeValue)
		{
			// An existing key is replaced in place and its old value is returned. A new key goes
			// at the end of a grown array and returns null.
			assertAgentConfigEvent();

			NameValuePair nameValuePair = new NameValuePair();
			nameValuePair.setName(nodeKey);
			nameValuePair.setValue(nodeValue);

			// Creates and stores the node properties object if it is missing, so the array set
			// below belongs to the payload.
			NodeProperties nodeProperties = getNodePropertiesIfNonNull();
			NameValuePair[] existingNameValuePairs = nodeProperties.getNameValuePairs();

			string previousValue = null;
			if (getNodePropertyNameToIndexMap().containsKey(nodeKey))
			{
				int nameValuePairIndex = getNodePropertyNameToIndexMap().get(nodeKey).Value;
				previousValue = existingNameValuePairs[nameValuePairIndex].getValue();
				existingNameValuePairs[nameValuePairIndex] = nameValuePair;
			}
			else
			{
				NameValuePair[] newNameValuePairs;
				if (existingNameValuePairs == null)
				{
					newNameValuePairs = new NameValuePair[1];
				}
				else
				{
					// The copy is one slot longer; the new pair goes in the last slot, e.g. a
					// 3-element array becomes 4 with index 3 added to the cache.
					newNameValuePairs = copyOfNameValuePairArray(existingNameValuePairs);
				}
				newNameValuePairs[newNameValuePairs.Length - 1] = nameValuePair;
				nodeProperties.setNameValuePairs(newNameValuePairs);
				getNodePropertyNameToIndexMap().put(nodeKey, newNameValuePairs.Length - 1);
			}
			return previousValue;
		}

		/// <summary>
		/// Copies the array and adds one trailing null slot for the caller to fill.
		/// </summary>
		private static NameValuePair[] copyOfNameValuePairArray(NameValuePair[] toCopy)
		{
			NameValuePair[] copy = new NameValuePair[toCopy.Length + 1];
			for (int i = 0; i < toCopy.Length; i++)
			{
				copy[i] = toCopy[i];
			}
			return copy;
		}

		/// <summary>
		/// Get the value of the config property for a given configKey
		/// </summary>
		/// <param name="configKey"> </param>
		public virtual object getConfigProperty(string configKey)
		{
			assertAgentConfigEvent();

			return getPayload().get(configKey);
		}

		/// <summary>
		/// Set the value of the config property for a given configKey
		/// </summary>
		/// <param name="configKey"> </param>
		/// <param name="configValue"> </param>
		/// <returns> the previous value </returns>
		public virtual object setConfigProperty(string configKey, object configValue)
		{
			assertAgentConfigEvent();

			// Returns the value previously stored under the key, if any.
			return getPayload().put(configKey, configValue);
		}

		/// <summary>
		/// All agent configurations should first go thru a sanity check to ensure that the payload
		/// exists for the event.
		/// </summary>
		public virtual ADHashMap<string, object> getPayload()
		{
			// The cast assumes the event object is an ADHashMap; another map type would throw
			// here.
			if (hasPayload())
			{
				return (ADHashMap<string, object>) getEventObject();
			}
			else
			{
				throw new System.ArgumentException("no payload in config event type " + getEventType());
			}
		}

		/// <summary>
		/// Registration types count as having a payload, yet config property access accepts only
		/// the two config types.
		/// </summary>
		public virtual bool hasPayload()
		{
			return getEventType().Equals(TYPE_AGENT_CONFIGURATION_RESPONSE) || getEventType().Equals(TYPE_AGENT_CONFIGURATION_REQUEST) || getEventType().Equals(TYPE_AGENT_REGISTRATION_RESPONSE) || getEventType().Equals(TYPE_AGENT_REGISTRATION_REQUEST);
		}

		public override string ToString()
		{
			return "AgentDebugConfigEvent{" + "sync=" + sync + ", eventType=" + getEventType() + ", eventObject=" + (getEventObject() == null?"": getEventObject().ToString()) + '}';
		}

		/// <summary>
		/// Only config request and response events may read or write properties; any other type
		/// throws ArgumentException.
		/// </summary>
		private void assertAgentConfigEvent()
		{
			if (!getEventType().Equals(TYPE_AGENT_CONFIGURATION_RESPONSE) && !getEventType().Equals(TYPE_AGENT_CONFIGURATION_REQUEST))
			{
				throw new System.ArgumentException("no payload in config event type " + getEventType());
			}
		}

		private NodeProperties getNodePropertiesIfNonNull()
		{
			ADMap<string, object> payload = getPayload();
			NodeProperties nodeProperties = (NodeProperties) payload.get("NODE_PROPERTIES");
			if (nodeProperties == null)
			{
				nodeProperties = new NodeProperties();
				nodeProperties.setTimestamp(ClockUtils.getCurrentTime());
				payload.put("NODE_PROPERTIES", nodeProperties);
			}
			return nodeProperties;
		}

		private NodeProperties getNodeProperties()
		{
			return (NodeProperties) this.getPayload().get("NODE_PROPERTIES");
		}

		/// <summary>
		/// On first use the map is filled from the current array. If a name occurs twice, the later
		/// index wins.
		/// </summary>
		private ADMap<string, int?> getNodePropertyNameToIndexMap()
		{
			if (nodePropertyNameToIndexMap == null)
			{
				nodePropertyNameToIndexMap = new AlviRel.Utils.Collections.LinkedHashMap<string, int?>();
				NodeProperties nodeProperties = (NodeProperties) this.getPayload().get("NODE_PROPERTIES");
				if (nodeProperties != null && nodeProperties.getNameValuePairs() != null)
				{
					NameValuePair[] nameValuePairs = nodeProperties.getNameValuePairs();
					for (int i = 0; i < nameValuePairs.Length; i++)
					{
						nodePropertyNameToIndexMap.put(nameValuePairs[i].getName(), i);
					}
				}
			}
			return nodePropertyNameToIndexMap;
		}
	}
}
