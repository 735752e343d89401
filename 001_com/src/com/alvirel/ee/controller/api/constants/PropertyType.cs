/*
 * Declares five internal property value kinds, from INTEGER to FILE.
 */
namespace com.alvirel.ee.controller.api.constants
{
    internal enum PropertyType
    {
        INTEGER, FLOATING_POINT, BOOLEAN, STRING, FILE

    }
}
