/*
 * Declares ten public JMS property types, including OBJECT, with BOOLEAN at 0.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    public enum JMSPropertyType
    {
        BOOLEAN, BYTE, DOUBLE, FLOAT,
        INT, LONG, OBJECT, SHORT, STRING, CHARACTER
    }
}
