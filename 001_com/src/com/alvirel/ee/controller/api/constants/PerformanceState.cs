/*
 * Declares five internal performance states; UNDEFINED is 0, so an unset field of this type reads
 * as UNDEFINED.
 */
namespace com.alvirel.ee.controller.api.constants
{
    internal enum PerformanceState
    {
        UNDEFINED, NORMAL, UNKNOWN, WARNING, CRITICAL
    }
}
