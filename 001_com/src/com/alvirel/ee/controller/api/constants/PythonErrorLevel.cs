/*
 * Declares three Python error levels: INFO, WARNING and ERROR.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum PythonErrorLevel
    {
        INFO, WARNING, ERROR
    }
}
