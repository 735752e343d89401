/*
 * Converts overflow event details to and from string maps. Encoding hands off to the details
 * object's own toMap. Decoding parses every entry with DroppedTransaction.fromString. The
 * "Overflow Limit Reached" entry goes to the capture-limit field, and the other entries are
 * collected as dropped transactions. Both decode overloads return null for null or empty input,
 * and also when no dropped transaction was parsed.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events.translate
{
    /// <summary>
    /// Convert between BT overflow events and their maps.
    /// </summary>
    class BTOverflowEventDataEncoderDecoder : IEventDataEncoder, IEventDataDecoder
    {
        /// <summary>
        /// Checks the type explicitly and throws ArgumentException instead of failing at a cast.
        /// </summary>
        public virtual ADMap<string, string> encodeEventData(EventDetails eventDetails)
        {
            if (eventDetails is BTOverflowEventDetails)
            {
                return ((BTOverflowEventDetails)eventDetails).toMap();
            }
            else
            {
                throw new System.ArgumentException(eventDetails + " object is not of type BTOverflowEventDetails");
            }
        }

        public virtual EventDetails decodeEventData(NameValuePair[] eventData)
        {
            if ((eventData == null) || (eventData.Length == 0))
            {
                return null;
            }

            BTOverflowEventDetails details = new BTOverflowEventDetails();
            List<DroppedTransaction> list = new List<DroppedTransaction>();
            foreach (NameValuePair pair in eventData)
            {
                this.parseAndAdd(details, list, pair.getName(), pair.getValue());
            }
            // The array is set before the emptiness check. Input holding only the limit entry
            // therefore still returns null, and the capture limit it carried is discarded.
            details.setDroppedTransactions(CollectionHelper.collectionToArray<DroppedTransaction>(list, new DroppedTransaction[0]));
            if (list.Count <= 0)
            {
                return null;
            }
            return details;
        }

        public virtual EventDetails decodeEventData(ADMap<string, string> eventData)
        {
            if ((eventData == null) || (eventData.Count == 0))
            {
                return null;
            }

            BTOverflowEventDetails details = new BTOverflowEventDetails();
            List<DroppedTransaction> list = new List<DroppedTransaction>();
            foreach (string str in eventData.Keys)
            {
                this.parseAndAdd(details, list, str, eventData.get(str));
            }
            details.setDroppedTransactions(CollectionHelper.collectionToArray<DroppedTransaction>(list, new DroppedTransaction[0]));
            if (list.Count <= 0)
            {
                return null;
            }
            return details;
        }

        /// <summary>
        /// Skips entries that fromString returns null for, and copies the parsed count into the
        /// dropped count. An entry named "Overflow Limit Reached" with count 5 sets the capture
        /// limit to 5 and adds nothing to the list.
        /// </summary>
        public virtual void parseAndAdd(BTOverflowEventDetails details, IList<DroppedTransaction> list, string name, string value)
        {
            DroppedTransaction item = DroppedTransaction.fromString(name, value);
            if (item != null)
            {
                item.setDroppedCount(item.getCount().get());
                if (item.getName().Equals("Overflow Limit Reached"))
                {
                    details.setOverheadCaptureLimitReached(item.getCount().get());
                }
                else
                {
                    list.Add(item);
                }
            }
        }
    }
}
