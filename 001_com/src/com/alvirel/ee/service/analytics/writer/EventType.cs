/*
 * Separates business-transaction events from auto-data events, numbered zero and one.
 */
namespace com.alvirel.ee.service.analytics.writer
{
    public enum EventType
    {
        BIZ_TXN_EVENT = 0,
        AUTO_DATA_EVENT = 1,
    }
}
