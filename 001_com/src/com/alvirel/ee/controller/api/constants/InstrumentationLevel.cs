/*
 * Declares three instrumentation levels, DEMO, DEVELOPMENT and PRODUCTION, numbered 0 to 2 in that
 * order.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum InstrumentationLevel
    {
        DEMO, DEVELOPMENT, PRODUCTION
    }

}
