/*
 * Declares three PHP error levels, NOTICE, WARNING and ERROR, numbered 0 to 2.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum PhpErrorLevel
    {
        NOTICE, WARNING, ERROR
    }
}
