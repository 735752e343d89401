/*
 * Translates activity-trace event details to and from a flat string map. Two collections, code
 * paths and business transactions, are each a name-to-occurrence map. Each is written as a count
 * key plus numbered pairs of keys, and decoding reads the count and walks the same numbered keys
 * back. Both decode overloads first build the details object from the raw pairs, then share
 * decodeEventDataInternal to fill in the two collections.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
using System;

namespace com.alvirel.ee.events.translate
{
    using ActivityTraceEventDetails = com.alvirel.ee.controller.api.dto.ActivityTraceEventDetails;
    using EventDetails = com.alvirel.ee.controller.api.dto.EventDetails;
    using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;


    internal class ActivityTraceEventEncoderDecoder : IEventDataEncoder, IEventDataDecoder
    {
        public const string TARGET_ENTITY_ID = "target-entity-id";
        public const string NUM_OF_CODE_PATHS_KEY = "num-code-paths";
        public const string CODE_PATH_KEY = "code-path";
        public const string CODE_PATH_OCCURENCE_KEY = "code-path-occurrence";

        public const string NUM_OF_BUSINESS_TRANSACTIONS_KEY = "num-business-transactions";
        public const string BT_KEY = "business-transaction";
        public const string BT_OCCURENCE_KEY = "business-transactions-occurence";


        /// <summary>
        /// The array is converted to a map for the lookups, while the original pairs go to the
        /// details constructor.
        /// </summary>
        public virtual EventDetails decodeEventData(NameValuePair[] eventData)
        {
            ActivityTraceEventDetails details = new ActivityTraceEventDetails(eventData);
            return decodeEventDataInternal(NameValuePair.convertNameValuePairsToMap(eventData), details);
        }

        /// <summary>
        /// Mirror of the array overload: the map is turned into pairs for the constructor and is
        /// used directly for the lookups.
        /// </summary>
        public virtual EventDetails decodeEventData(ADMap<string, string> eventData)
        {
            ActivityTraceEventDetails details = new ActivityTraceEventDetails(NameValuePair.convertMap(eventData));
            return decodeEventDataInternal(eventData, details);
        }

        private EventDetails decodeEventDataInternal(ADMap<string, string> eventMap, ActivityTraceEventDetails eventDetails)
        {
            // decode code paths
            int numCodePaths = Convert.ToInt32(eventMap.get(NUM_OF_CODE_PATHS_KEY));
            // Convert.ToInt32 turns a missing (null) count into 0, so an absent count key skips
            // the section and leaves code paths unset. A count that isn't numeric throws
            // FormatException.
            if (numCodePaths > 0)
            {
                ADMap<string, string> codePaths = extractFromMap(eventMap, numCodePaths, CODE_PATH_KEY, CODE_PATH_OCCURENCE_KEY);
                eventDetails.setCodePaths(NameValuePair.convertMap(codePaths));
            }

            int numBusinessTransactions = Convert.ToInt32(eventMap.get(NUM_OF_BUSINESS_TRANSACTIONS_KEY));
            if (numBusinessTransactions > 0)
            {
                ADMap<string, string> businessTransactions = extractFromMap(eventMap, numBusinessTransactions, BT_KEY, BT_OCCURENCE_KEY);
                eventDetails.setBusinessTransactions(NameValuePair.convertMap(businessTransactions));
            }

            return eventDetails;
        }

        public virtual ADMap<string, string> encodeEventData(EventDetails eventDetails)
        {
            ADMap<string,string> eventMap  = new ADHashMap<string, string>();
            // Throws InvalidCastException for any other EventDetails subtype.
            ActivityTraceEventDetails eventData = (ActivityTraceEventDetails) eventDetails;
            ADMap<string, string> codePath = NameValuePair.convertNameValuePairsToMap(eventData.getCodePaths());
            // The count is written even when it is zero, so decoding always finds it in maps
            // produced here.
            eventMap.put(NUM_OF_CODE_PATHS_KEY, Convert.ToString(codePath.Count));
            populateMap(eventMap, codePath, CODE_PATH_KEY, CODE_PATH_OCCURENCE_KEY);

            ADMap<string, string> businessTransactionMap = NameValuePair.convertNameValuePairsToMap(eventData.getBusinessTransactions());
            eventMap.put(NUM_OF_BUSINESS_TRANSACTIONS_KEY, Convert.ToString(businessTransactionMap.Count));
            populateMap(eventMap, businessTransactionMap, BT_KEY, BT_OCCURENCE_KEY);

            return eventMap;
        }

        private void populateMap(ADMap<System.String, System.String> eventMap, ADMap<System.String, System.String> map, System.String name, System.String val)
        {
            // Index i is shared by both keys of a pair. For example, the map {"A":"3","B":"1"}
            // with name code-path gives code-path.0=A, code-path-occurrence.0=3, code-path.1=B and
            // code-path-occurrence.1=1. Which entry gets which index follows the map's key order.
            int i = 0;
            foreach (System.String key in map.Keys)
            {
                eventMap.put(name + "." + i, key);
                eventMap.put(val + "." + i, map.get(key));
                i++;
            }
        }

        /// <summary>
        /// size is the count read from the event map, and pairs are fetched by index 0 to size-1
        /// only, so keys numbered past size-1 are never read.
        /// </summary>
        private ADMap<System.String, System.String> extractFromMap(ADMap<System.String, System.String> eventMap, int size, System.String key, System.String val)
        {
            ADMap<System.String, System.String> retVal = new ADHashMap<System.String, System.String>(size);
            for (int i = 0; i < size; i++)
            {
                System.String codePath = eventMap.get(key + "." + i);
                System.String codePathOccurence = eventMap.get(val + "." + i);
                retVal.put(codePath, codePathOccurence);
            }
            return retVal;
        }
    }
}
