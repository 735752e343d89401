/*
 * Four naming sources: destination name, message property, map message property or correlation id.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    internal enum JMSNamingSchemeType
    {
        DESTINATION_NAME,
        MESSAGE_PROPERTY,
        MAP_MESSAGE_PROPERTY,
        CORRELATION_ID
    }
}
