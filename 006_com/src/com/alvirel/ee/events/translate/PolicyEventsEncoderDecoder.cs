/*
 * Converts policy event details to and from a flat string map. encodeEventData writes the
 * evaluation times, policy name, incident id, summary and description. It then writes the scope
 * (entity type and id, or a JMX pool name) and each triggered condition under keys prefixed by its
 * 1-based position, followed by the condition count. The two decode overloads take either a pair
 * array or a map, keep the raw pairs inside a new PolicyEventDetails, and share
 * decodeEventDataInternal, which reads the same keys back into typed fields. The key constants
 * must stay identical on both sides for a round trip to work.
 */
using System;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events.translate
{

    using FunctionType = com.alvirel.ee.controller.api.constants.FunctionType;

	/// <summary>
	/// Encode/Decode Policy Event from the Name Value Pairs.
	/// Condition entries are prefixed with their position, e.g. "1:Metric Condition Name".
	/// </summary>
	internal class PolicyEventsEncoderDecoder : IEventDataEncoder, IEventDataDecoder
	{
		private const string EVENT_KEY_RULE_NAME = "Policy Name";
		private const string EVENT_KEY_NUM_CONDITIONS = "Num Conditions";
		private const string EVENT_KEY_OBSERVED_VALUE = "Observed Value";
		private const string EVENT_KEY_THRESHOLD_VALUE = "Threshold Value";
		private const string EVENT_KEY_VALUE_FUNCTION = "Value Function";
		private const string EVENT_KEY_OPERATOR = "Operator";
		private const string EVENT_KEY_CONDITION_NAME = "Metric Condition Name";
		private const string EVENT_KEY_CONDITION_ID = "Condition ID";
		private const string EVENT_KEY_SCOPE_TYPE = "Scope Type";
		private const string EVENT_KEY_SCOPE_ID = "Scope ID";
		private const string EVENT_KEY_INCIDENT_ID = "Incident ID";
		private const string EVENT_KEY_JMX_SCOPE = "JMX Pool Name";
		private const string EVALUATION_START_TIME = "Evaluation Start Time";
		private const string EVALUATION_END_TIME = "Evaluation End Time";
        public const string EVALUATION_SUMMARY = "Evaluation Summary";
        public const string EVALUATION_DESCRIPTION = "Evaluation Description";
		public PolicyEventsEncoderDecoder()
		{
		}

		/// <summary>
		/// Both overloads build the same result. This one converts the pairs to a map for lookup;
		/// the other converts the map to pairs for storage.
		/// </summary>
		public virtual EventDetails decodeEventData(NameValuePair[] eventData)
		{
			PolicyEventDetails alertEventDetails = new PolicyEventDetails(eventData);
			return this.decodeEventDataInternal(NameValuePair.convertNameValuePairsToMap(eventData), alertEventDetails);
		}

		public virtual EventDetails decodeEventData(ADMap<string, string> eventDetailsMap)
		{
			PolicyEventDetails alertEventDetails = new PolicyEventDetails(NameValuePair.convertMap(eventDetailsMap));
			return this.decodeEventDataInternal(eventDetailsMap, alertEventDetails);
		}

		private EventDetails decodeEventDataInternal(ADMap<string, string> eventDetailsMap, PolicyEventDetails alertEventDetails)
		{
			alertEventDetails.setPolicyName(eventDetailsMap.get(EVENT_KEY_RULE_NAME));

			AggregationScopeTriggeredConditions alertConditions = new AggregationScopeTriggeredConditions();
			string jmxPoolName = null;
			string scopeType = eventDetailsMap.get(EVENT_KEY_SCOPE_TYPE);
			string scopeId = eventDetailsMap.get(EVENT_KEY_SCOPE_ID);
			// Entity scope wins when both its type and id are present. Otherwise the JMX pool name
			// is set, even when that key is absent and the name is therefore null. A non-numeric
			// scope id makes Convert.ToInt64 throw FormatException.
			if (scopeType != null && scopeId != null)
			{
				EntityDefinition scope = new EntityDefinition(EnumHelper.getEnum<EntityType>(typeof(EntityType), scopeType), Convert.ToInt64(scopeId));
				alertConditions.setEntityDefinition(scope);
			}
			else
			{
				jmxPoolName = eventDetailsMap.get(EVENT_KEY_JMX_SCOPE);
				alertConditions.setJmxPoolName(jmxPoolName);
			}
			string conditionCount = eventDetailsMap.get(EVENT_KEY_NUM_CONDITIONS);
			// A missing count or "0" leaves setConditions uncalled, and a non-numeric count throws
			// FormatException. Example: "2" creates two slots read with the prefixes "1:" and
			// "2:", so keys such as "2:Operator" must exist exactly as encodeEventData writes
			// them.
			if (conditionCount != null && Convert.ToInt32(conditionCount) != 0)
			{
				TriggeredCondition[] conditionValues = new TriggeredCondition[Convert.ToInt32(conditionCount)];
				for (int i = 0;i < conditionValues.Length; i++)
				{
					TriggeredCondition triggeredCondition = new TriggeredCondition();
					string condPrefix = (i + 1).ToString() + ":";
					triggeredCondition.setConditionName(eventDetailsMap.get(condPrefix + EVENT_KEY_CONDITION_NAME));
					// Convert.ToInt64 turns a missing (null) string into 0 rather than throwing,
					// so an absent condition id, threshold or observed value decodes as 0.
					triggeredCondition.setConditionId(Convert.ToInt64(eventDetailsMap.get(condPrefix + EVENT_KEY_CONDITION_ID)));
					triggeredCondition.setOperator(EnumHelper.getEnum<ConditionOperator>(typeof(ConditionOperator), eventDetailsMap.get(condPrefix + EVENT_KEY_OPERATOR)));

					ConditionValueFunction valueFunction = new ConditionValueFunction();
					valueFunction.setType(EnumHelper.getEnum<FunctionType>(typeof(FunctionType), eventDetailsMap.get(condPrefix + EVENT_KEY_VALUE_FUNCTION)));

					triggeredCondition.setValueFunction(valueFunction);
					triggeredCondition.setThresholdValue(Convert.ToInt64(eventDetailsMap.get(condPrefix + EVENT_KEY_THRESHOLD_VALUE)));
					triggeredCondition.setObservedValue(Convert.ToInt64(eventDetailsMap.get(condPrefix + EVENT_KEY_OBSERVED_VALUE)));

					conditionValues[i] = triggeredCondition;
				}
				alertConditions.setConditions(conditionValues);
			}
			alertEventDetails.setConditions(alertConditions);

			// A missing incident id or evaluation time also decodes as 0, for the same reason.
			alertEventDetails.setIncidentId(Convert.ToInt64(eventDetailsMap.get(EVENT_KEY_INCIDENT_ID)));
			alertEventDetails.setEvaluationStartTime(Convert.ToInt64(eventDetailsMap.get(EVALUATION_START_TIME)));
			alertEventDetails.setEvaluationEndTime(Convert.ToInt64(eventDetailsMap.get(EVALUATION_END_TIME)));
            alertEventDetails.setSummary(eventDetailsMap.get(EVALUATION_SUMMARY));
            alertEventDetails.setDescription(eventDetailsMap.get(EVALUATION_DESCRIPTION));

			return alertEventDetails;
		}

		public virtual ADMap<string, string> encodeEventData(EventDetails eventDetails)
		{
			// This is a direct cast, so any EventDetails that is not a PolicyEventDetails throws
			// InvalidCastException.
			PolicyEventDetails pEventDetails = (PolicyEventDetails)eventDetails;

            ADHashMap<string, string> eventDetailsMap = new ADHashMap<string, string>();
			eventDetailsMap.put(EVALUATION_START_TIME, Convert.ToString(pEventDetails.getEvaluationStartTime()));
			eventDetailsMap.put(EVALUATION_END_TIME, Convert.ToString(pEventDetails.getEvaluationEndTime()));
			eventDetailsMap.put(EVENT_KEY_RULE_NAME, pEventDetails.getPolicyName());
			AggregationScopeTriggeredConditions scopeCondnResult = pEventDetails.getConditions();
			eventDetailsMap.put(EVENT_KEY_INCIDENT_ID, Convert.ToString(pEventDetails.getIncidentId()));

            eventDetailsMap.put(EVALUATION_SUMMARY, pEventDetails.getSummary());
            eventDetailsMap.put(EVALUATION_DESCRIPTION, pEventDetails.getDescription());
			
			// Without a conditions object, no scope, condition or count keys are written. Decoding
			// such a map gives an empty conditions object (not null) whose JMX pool name is null.
			if (scopeCondnResult == null)
			{
				return eventDetailsMap;
			}
			TriggeredCondition[] metricDetails = scopeCondnResult.getConditions();
			EntityDefinition scope = scopeCondnResult.getEntityDefinition();
			if (scope != null)
			{
				// The scope type is written as the enum name, which is the form EnumHelper.getEnum
				// reads back during decoding.
				eventDetailsMap.put(EVENT_KEY_SCOPE_TYPE, EnumHelper.getName<EntityType>((int)scope.getEntityType().Value, scope.getEntityType()));
				eventDetailsMap.put(EVENT_KEY_SCOPE_ID, Convert.ToString(scope.getEntityId()));
			}
			else
			{
				string jmxPoolName = scopeCondnResult.getJmxPoolName();
				// The JMX key is left out entirely when the name is null.
				if (jmxPoolName != null)
				{
					eventDetailsMap.put(EVENT_KEY_JMX_SCOPE, jmxPoolName);
				}
			}
			int cndNo = 1;
			if (metricDetails != null && metricDetails.Length > 0)
			{
				foreach (TriggeredCondition alertCondnDetails in metricDetails)
				{
					string condPrefix = cndNo.ToString() + ":";
					eventDetailsMap.put(condPrefix + EVENT_KEY_CONDITION_NAME, alertCondnDetails.getConditionName());
					eventDetailsMap.put(condPrefix + EVENT_KEY_CONDITION_ID, Convert.ToString(alertCondnDetails.getConditionId()));
					eventDetailsMap.put(condPrefix + EVENT_KEY_OPERATOR, EnumHelper.getName<ConditionOperator>((int)alertCondnDetails.getOperator().Value, alertCondnDetails.getOperator()));
					// The value function key is skipped when there is no function. Decoding,
					// however, always creates a ConditionValueFunction and looks up its type from
					// that key.
					if (alertCondnDetails.getValueFunction() != null)
					{
						eventDetailsMap.put(condPrefix + EVENT_KEY_VALUE_FUNCTION, EnumHelper.getName<FunctionType>((int)alertCondnDetails.getValueFunction().getType().Value, alertCondnDetails.getValueFunction().getType()));
					}
					eventDetailsMap.put(condPrefix + EVENT_KEY_THRESHOLD_VALUE, Convert.ToString(alertCondnDetails.getThresholdValue()));
					eventDetailsMap.put(condPrefix + EVENT_KEY_OBSERVED_VALUE, Convert.ToString(alertCondnDetails.getObservedValue()));
					cndNo++;
				}
				// The count is written only when there is at least one condition, which matches
				// decoding's treatment of a missing count as no conditions.
				eventDetailsMap.put(EVENT_KEY_NUM_CONDITIONS, Convert.ToString(metricDetails.Length));
			}
			return eventDetailsMap;
		}
	}

}
