/*
 * Declares nine internal JMS exit call fields. QUEUE and TOPIC, at 7 and 8, sit beside
 * DESTINATION_TYPE in the same list.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    internal enum JMSExitCallConstants
    {
        HOST, PORT, VENDOR, MAJOR_VERSION, MINOR_VERSION,
        DESTINATION_NAME,
        DESTINATION_TYPE, QUEUE, TOPIC
    }
}
