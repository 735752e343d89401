/*
 * Declares nine internal message property types, without OBJECT and in a different order from
 * JMSPropertyType.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    internal enum MessagePropertyType
    {
        BOOLEAN, BYTE, SHORT, CHARACTER, INT, LONG, FLOAT, DOUBLE, STRING
    }

}
