/*
 * Translates alert event details to and from a flat string map with human-readable keys. Top-level
 * fields (rule name, time interval, scope type and scope id) use the bare key names. Each
 * triggered condition writes six fields under a 1-based "N:" prefix, and "Num Conditions" records
 * how many there are. Encoding writes enum values by name through EnumHelper and numbers through
 * Convert.ToString. Decoding parses them back, turning the scope into an EntityDefinition and each
 * prefixed group into a TriggeredCondition, all held on one AggregationScopeTriggeredConditions
 * object.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events.translate
{

    using AlertEventDetails = com.alvirel.ee.controller.api.dto.AlertEventDetails;
    using AggregationScopeTriggeredConditions = com.alvirel.ee.controller.api.dto.AggregationScopeTriggeredConditions;
    using ConditionValueFunction = com.alvirel.ee.controller.api.dto.ConditionValueFunction;
    using EntityDefinition = com.alvirel.ee.controller.api.dto.EntityDefinition;
    using EventDetails = com.alvirel.ee.controller.api.dto.EventDetails;
    using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
    using TriggeredCondition = com.alvirel.ee.controller.api.dto.TriggeredCondition;
    using ConditionOperator = com.alvirel.ee.controller.api.constants.ConditionOperator;
    using EntityType = com.alvirel.ee.controller.api.constants.EntityType;
    using FunctionType = com.alvirel.ee.controller.api.constants.FunctionType;
    using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;

    internal class AlertEventEncoderDecoder : IEventDataEncoder, IEventDataDecoder
    {

        /// <summary>
        /// These strings are the map keys themselves, so changing one stops decoding of maps
        /// written with the old text.
        /// </summary>
        public const string EVENT_KEY_RULE_NAME = "Rule Name";
        public const string EVENT_KEY_TIME_INTERVAL_MINS = "Time Interval In Minutes";
        public const string EVENT_KEY_NUM_CONDITIONS = "Num Conditions";
        public const string EVENT_KEY_OBSERVED_VALUE = "Observed Value";
        public const string EVENT_KEY_THRESHOLD_VALUE = "Threshold Value";
        public const string EVENT_KEY_VALUE_FUNCTION = "Value Function";
        public const string EVENT_KEY_OPERATOR = "Operator";
        public const string EVENT_KEY_CONDITION_NAME = "Metric Condition Name";
        public const string EVENT_KEY_CONDITION_ID = "Condition ID";
        public const string EVENT_KEY_SCOPE_TYPE = "Scope Type";
        public const string EVENT_KEY_SCOPE_NAME = "Scope Name";
        public const string EVENT_KEY_SCOPE_ID = "Scope ID";



        /// <summary>
        /// The raw pairs go to the details constructor, and the converted map drives the typed
        /// fields.
        /// </summary>
        public virtual EventDetails decodeEventData(NameValuePair[] eventData)
        {
            AlertEventDetails eventDetails = new AlertEventDetails(eventData);
            return decodeEventDataInternal(NameValuePair.convertNameValuePairsToMap(eventData), eventDetails);
        }


        public virtual EventDetails decodeEventData(ADMap<string, string> eventDetailsMap)
        {
            AlertEventDetails alertEventDetails = new AlertEventDetails(NameValuePair.convertMap(eventDetailsMap));
            return decodeEventDataInternal(eventDetailsMap, alertEventDetails);
        }

        private EventDetails decodeEventDataInternal(ADMap<string, string> eventDetailsMap, AlertEventDetails alertEventDetails)
        {
            alertEventDetails.setRuleName(eventDetailsMap.get(EVENT_KEY_RULE_NAME));
            // A missing interval key becomes 0 through Convert.ToInt32(null); text that isn't a
            // number throws FormatException.
            alertEventDetails.setTimeIntervalMinutes(System.Convert.ToInt32(eventDetailsMap.get(EVENT_KEY_TIME_INTERVAL_MINS)));

            AggregationScopeTriggeredConditions alertTriggeredCondition = new AggregationScopeTriggeredConditions();

            // The scope type is parsed by name into an EntityType, and the scope id is parsed as a
            // long, so a missing id reads as 0.
            EntityDefinition scopeEntityDefinition = new EntityDefinition(EnumHelper.getEnum<EntityType>(typeof(EntityType), eventDetailsMap.get(EVENT_KEY_SCOPE_TYPE)), System.Convert.ToInt64(eventDetailsMap.get(EVENT_KEY_SCOPE_ID)));
            alertTriggeredCondition.setEntityDefinition(scopeEntityDefinition);

            // Conditions are built only when the count key is present; without it, no conditions
            // are set on the triggered-condition object here.
            if (eventDetailsMap.get(EVENT_KEY_NUM_CONDITIONS) != null)
            {
                TriggeredCondition[] conditions = new TriggeredCondition[System.Convert.ToInt32(eventDetailsMap.get(EVENT_KEY_NUM_CONDITIONS))];
                for (int i = 0; i < conditions.Length; i++)
                {
                    // The prefix is 1-based to match encoding. For example, i = 0 reads "1:Metric
                    // Condition Name", "1:Condition ID", "1:Operator" and so on.
                    string conditionKeyPrefix = (i + 1) + ":";
                    TriggeredCondition condition = new TriggeredCondition();

                    condition.setConditionName(eventDetailsMap.get(conditionKeyPrefix + EVENT_KEY_CONDITION_NAME));
                    condition.setConditionId(System.Convert.ToInt64(eventDetailsMap.get(conditionKeyPrefix + EVENT_KEY_CONDITION_ID)));
                    condition.setOperator(EnumHelper.getEnum<ConditionOperator>(typeof(ConditionOperator), eventDetailsMap.get(conditionKeyPrefix + EVENT_KEY_OPERATOR)));

                    ConditionValueFunction valueFunction = new ConditionValueFunction();
                    valueFunction.setType(EnumHelper.getEnum<FunctionType>(typeof(FunctionType), eventDetailsMap.get(conditionKeyPrefix + EVENT_KEY_VALUE_FUNCTION)));
                    condition.setValueFunction(valueFunction);

                    // Threshold and observed values are parsed as long, so fractional text such as
                    // "1.5" throws FormatException rather than being rounded.
                    condition.setThresholdValue(System.Convert.ToInt64(eventDetailsMap.get(conditionKeyPrefix + EVENT_KEY_THRESHOLD_VALUE)));
                    condition.setObservedValue(System.Convert.ToInt64(eventDetailsMap.get(conditionKeyPrefix + EVENT_KEY_OBSERVED_VALUE)));
                    conditions[i] = condition;

                }

                alertTriggeredCondition.setConditions(conditions);
            }

            // The scope and any conditions are attached as one object, even when no conditions
            // were decoded.
            alertEventDetails.setConditions(alertTriggeredCondition);
            return alertEventDetails;
        }


        public virtual ADMap<string, string> encodeEventData(EventDetails eventDetails)
        {
            // Throws InvalidCastException for any other EventDetails type.
            AlertEventDetails alertEventDetails = (AlertEventDetails) eventDetails;
            ADMap<string, string> eventDetailsMap = new ADHashMap<string, string>();

            AggregationScopeTriggeredConditions alertTriggeredConditions = alertEventDetails.getConditions();
            TriggeredCondition[] conditions = alertTriggeredConditions.getConditions();

            eventDetailsMap.put(EVENT_KEY_RULE_NAME, alertEventDetails.getRuleName());
            eventDetailsMap.put(EVENT_KEY_TIME_INTERVAL_MINS, System.Convert.ToString(alertEventDetails.getTimeIntervalMinutes()));

            EntityDefinition scopeEntityDefinition = alertTriggeredConditions.getEntityDefinition();
            // getEntityType() is nullable and is unwrapped with .Value, so a null scope type
            // throws InvalidOperationException. The enum's name, not its number, is stored, so
            // decoding can look it up by name.
            eventDetailsMap.put(EVENT_KEY_SCOPE_TYPE, EnumHelper.getName<EntityType>((int) scopeEntityDefinition.getEntityType().Value, scopeEntityDefinition.getEntityType()));
            eventDetailsMap.put(EVENT_KEY_SCOPE_ID, System.Convert.ToString(scopeEntityDefinition.getEntityId()));

            // Starts at 1 so the prefixes line up with decoding's i + 1; for example, two
            // conditions write their keys under "1:" and "2:".
            int conditionNumber = 1;
            if (conditions != null && conditions.Length != 0)
            {
                foreach (TriggeredCondition triggeredCondition in conditions)
                {
                    string conditionKeyPrefix = conditionNumber + ":";

                    eventDetailsMap.put(conditionKeyPrefix + EVENT_KEY_CONDITION_NAME, triggeredCondition.getConditionName());
                    eventDetailsMap.put(conditionKeyPrefix + EVENT_KEY_CONDITION_ID, System.Convert.ToString(triggeredCondition.getConditionId()));
                    // The operator and the value-function type are likewise unwrapped with .Value
                    // and stored by name.
                    eventDetailsMap.put(conditionKeyPrefix + EVENT_KEY_OPERATOR, EnumHelper.getName((int) triggeredCondition.getOperator().Value, triggeredCondition.getOperator()));
                    eventDetailsMap.put(conditionKeyPrefix + EVENT_KEY_VALUE_FUNCTION, EnumHelper.getName((int) triggeredCondition.getValueFunction().getType().Value, triggeredCondition.getValueFunction().getType()));
                    eventDetailsMap.put(conditionKeyPrefix + EVENT_KEY_THRESHOLD_VALUE, System.Convert.ToString(triggeredCondition.getThresholdValue()));
                    eventDetailsMap.put(conditionKeyPrefix + EVENT_KEY_OBSERVED_VALUE, System.Convert.ToString(triggeredCondition.getObservedValue()));
                    ++conditionNumber;
                }

                // Written only for a non-null, non-empty array. An empty array therefore encodes
                // without a count and decodes with no conditions set, not as an empty array.
                eventDetailsMap.put(EVENT_KEY_NUM_CONDITIONS, System.Convert.ToString(conditions.Length));
            }

            return eventDetailsMap;
        }

        public AlertEventEncoderDecoder()
        {
        }
    }
}
