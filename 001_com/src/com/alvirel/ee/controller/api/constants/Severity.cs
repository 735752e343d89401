/*
 * Declares five internal severities whose numbers follow the listed order, so CRITICAL is 2 and
 * ERROR is 3.
 */
namespace com.alvirel.ee.controller.api.constants
{
    internal enum Severity
    {
        INFO, WARNING, CRITICAL, ERROR, WARN
    }

}
