/*
 * Defines an internal contract that turns EventDetails into a string-to-string map, the reverse of
 * the map overload in IEventDataDecoder.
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
