/*
 * Declares two asynchronous transaction configuration kinds, with CLASS_METHOD_DEMARCATION as the
 * default.
 */
namespace com.alvirel.ee.controller.api.dto
{
    public enum AsyncTransactionConfigType
    {
        CLASS_METHOD_DEMARCATION, LAST_THREAD_ON_TIER
    }

}
