/*
 * Nine property types with no OBJECT member; DOUBLE is 7 here but 2 in JMSPropertyType.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    internal enum MessagePropertyType
    {
        BOOLEAN,
        BYTE,
        SHORT,
        CHARACTER,
        INT,
        LONG,
        FLOAT,
        DOUBLE,
        STRING
    }
}
