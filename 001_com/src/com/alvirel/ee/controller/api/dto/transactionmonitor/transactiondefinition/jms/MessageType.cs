/*
 * Declares five message body kinds, TEXT through STREAM.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    public enum MessageType
    {
        TEXT, MAP, OBJECT, BYTES, STREAM
    }
}
