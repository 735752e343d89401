/*
 * Defines an internal contract that builds EventDetails either from an array of name-value pairs
 * or from a string-to-string map.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.events.translate
{
    internal interface IEventDataDecoder
    {

        EventDetails decodeEventData(NameValuePair[] eventData);
        /// <summary>
        /// This overload takes the same map shape that IEventDataEncoder produces.
        /// </summary>
        EventDetails decodeEventData(ADMap<string, string> eventData );
    }
}
