/*
 * Declares two internal name-value pair kinds, STRING and LONG.
 */
namespace com.alvirel.ee.controller.api.dto
{
    internal enum NameValuePairType
    {
        STRING, LONG
    }

}
