/*
 * Turns EventDetails into a string-to-string ADMap, the shape the decoder's map overload accepts.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events.translate
{
    internal interface IEventDataEncoder
    {
        ADMap<string, string> encodeEventData(EventDetails eventDetails);
    }
}
