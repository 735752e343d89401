/*
 * Declares three notification severities, ordered INFO, WARN, ERROR from 0 to 2.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum NotificationSeverity
    {
        INFO, WARN, ERROR
    }
}
