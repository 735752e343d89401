/*
 * Declares three message destination kinds, with UNKNOWN last at 2.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    public enum MessageDestinationType
    {
        QUEUE, TOPIC, UNKNOWN
    }

}
