/*
 * Converts object content summary details to and from a flat string map. The map holds the total
 * size, the error message, and per-class detail entries. Those entries are stored as a count plus
 * indexed "class-name.N" and "detail.N" keys. Both decode overloads start from an empty details
 * object and fill it through decodeEventDataInternal, which reverses the key scheme
 * encodeEventData writes.
 */
using System;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events.translate
{
    class ObjectContentSummaryEventEncoderDecoder : IEventDataEncoder, IEventDataDecoder
    {

        /// <summary>
        /// Holds the number of indexed class-name/detail pairs as a decimal string.
        /// </summary>
        public const string NUM_CLASSES_AND_INSTANCE_DETAIL_KEY = "num-of-classes-with-instance-detail";
        public const string CLASS_NAME_KEY = "class-name";
        public const string DETAIL_KEY = "detail";
        public const string TOTAL_SIZE = "total-size";
        public const string ERROR_MESSAGE = "error";

        public virtual EventDetails decodeEventData(NameValuePair[] eventData)
        {
            ObjectContentSummaryEventDetails eventDetails = new ObjectContentSummaryEventDetails();
            return decodeEventDataInternal(NameValuePair.convertNameValuePairsToMap(eventData), eventDetails);
        }

        public virtual EventDetails decodeEventData(ADMap<string, string> eventData)
        {
            ObjectContentSummaryEventDetails eventDetails = new ObjectContentSummaryEventDetails();
            return decodeEventDataInternal(eventData, eventDetails);
        }

        /// <summary>
        /// Throws InvalidCastException for other detail types. Total size, class count and error
        /// message are always put, even when the count is zero or the message is null.
        /// </summary>
        public virtual ADMap<string, string> encodeEventData(EventDetails eventDetails)
        {
            ADMap<string, string> eventMap = new ADHashMap<string, string>();

            ObjectContentSummaryEventDetails details = (ObjectContentSummaryEventDetails)eventDetails;
            eventMap.put(TOTAL_SIZE, Convert.ToString(details.getTotalSize()));
            ADMap<string, string> maps = NameValuePair.convertNameValuePairsToMap(details.getContainedObjectCount());
            eventMap.put(NUM_CLASSES_AND_INSTANCE_DETAIL_KEY, Convert.ToString(maps.Count));
            populateMap(eventMap, maps, CLASS_NAME_KEY, DETAIL_KEY);
            eventMap.put(ERROR_MESSAGE, details.getErrorMessage());

            return eventMap;
        }

        private EventDetails decodeEventDataInternal(ADMap<string, string> eventMap, ObjectContentSummaryEventDetails eventDetails)
        {
            // Total size is parsed only when present, so an absent key leaves the object's value
            // unchanged.
            if (eventMap.get(TOTAL_SIZE) != null)
            {
                eventDetails.setTotalSize(Convert.ToInt64(eventMap.get(TOTAL_SIZE)));
            }
            // There is no null guard here. A missing count still yields 0, because Convert.ToInt32
            // maps a null string to 0, but a non-numeric count throws FormatException.
            int numClasses = Convert.ToInt32(eventMap.get(NUM_CLASSES_AND_INSTANCE_DETAIL_KEY));
            if (numClasses > 0)
            {
                ADMap<string, string> nameValueMap = extractFromMap(eventMap, numClasses, CLASS_NAME_KEY, DETAIL_KEY);
                // The rebuilt name/detail map is turned back into pairs for the details object.
                eventDetails.setContainedObjectCount(NameValuePair.convertMap(nameValueMap));
            }
            eventDetails.setErrorMessage(eventMap.get(ERROR_MESSAGE));
            return eventDetails;
        }

        /// <summary>
        /// Writes entries under indices 0 to Count-1 in key enumeration order, pairing
        /// "class-name.N" with "detail.N".
        /// </summary>
        private void populateMap(ADMap<string, string> eventMap, ADMap<string, string> map, string name, string val)
        {
            int i = 0;
            foreach (string key in map.Keys)
            {
                eventMap.put(name + "." + i.ToString(), key);
                eventMap.put(val + "." + i.ToString(), map.get(key));
                i++;
            }
        }

        /// <summary>
        /// Reads size indexed pairs. For example, size 2 reads "class-name.0"/"detail.0" and
        /// "class-name.1"/"detail.1" into a new map.
        /// </summary>
        private ADMap<string, string> extractFromMap(ADMap<string, string> eventMap, int size, string key, string val)
        {
            ADHashMap<string, string> nameValueMap = new ADHashMap<string, string>(size);
            for (int i = 0; i < size; i++)
            {
                string name = eventMap.get(key + "." + i.ToString());
                string value = eventMap.get(val + "." + i.ToString());
                nameValueMap.put(name, value);
            }

            return nameValueMap;
        }
    }
}
