/*
 * Builds EventDetails from event data given either as a NameValuePair array or as a
 * string-to-string ADMap.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events.translate
{
    internal interface IEventDataDecoder
    {
        EventDetails decodeEventData(NameValuePair[] eventData); 
        
        EventDetails decodeEventData(ADMap<string, string> eventData);
    }
}
