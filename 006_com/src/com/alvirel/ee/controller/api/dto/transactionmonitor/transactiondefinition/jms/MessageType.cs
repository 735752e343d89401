namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    /// <summary>
    /// JMS message body kinds that a detection rule can match on.
    /// </summary>
    public enum MessageType
    {
        // Example TextMessage, StreamMessage, ObjectMessage etc
        TEXT,
        MAP,
        OBJECT,
        BYTES,
        STREAM
    }
}
