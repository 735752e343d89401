/*
 * Declares four internal JMS naming schemes, with DESTINATION_NAME as the default.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    internal enum JMSNamingSchemeType
    {
        DESTINATION_NAME, MESSAGE_PROPERTY, MAP_MESSAGE_PROPERTY, CORRELATION_ID
    }

}
