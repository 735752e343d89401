/*
 * Destination kinds: QUEUE, TOPIC or UNKNOWN; the default value is QUEUE.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    public enum MessageDestinationType
    {
        QUEUE,
        TOPIC,
        UNKNOWN
    }
}
