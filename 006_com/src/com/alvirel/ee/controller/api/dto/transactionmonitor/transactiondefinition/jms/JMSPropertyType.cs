/*
 * Ten property value types, OBJECT among them, numbered in a different order from
 * MessagePropertyType.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    public enum JMSPropertyType
    {
        BOOLEAN,
        BYTE,
        DOUBLE,
        FLOAT,
        INT,
        LONG,
        OBJECT,
        SHORT,
        STRING,
        CHARACTER
    }
}
