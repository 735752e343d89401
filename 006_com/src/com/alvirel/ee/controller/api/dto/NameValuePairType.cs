/*
 * Tells whether a name-value pair's value is text or a long, with STRING (0) as the default.
 */
namespace com.alvirel.ee.controller.api.dto
{
    internal enum NameValuePairType
    {
        STRING,
        LONG,
    }
}
