/*
 * Declares transaction-definition vocabularies: key names for HTTP, JDBC, JMS and web-service exit
 * calls, data gatherer kinds, string match modes and threshold evaluation types.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    internal enum HTTPExitCallConstants
    {
        HOST,
        PORT,
        URI,
        QUERY_STRING,
    }

    internal enum JDBCExitCallConstants
    {
        HOST,
        PORT,
        URL,
        SCHEMA,
        VENDOR,
        MAJOR_VERSION,
        MINOR_VERSION,
    }

    internal enum JMSExitCallConstants
    {
        HOST,
        PORT,
        VENDOR,
        MAJOR_VERSION,
        MINOR_VERSION,
        DESTINATION_NAME,
        DESTINATION_TYPE,
        QUEUE,
        TOPIC,
    }

    public enum POJOGathererType
    {
        CLASS_METHOD,
        METHOD,
        CLOSURE,
        FILE,
    }

    /// <summary>
    /// There are seven match modes, and STARTSWITH = 0 is what an unset match type holds.
    /// </summary>
    public enum StringMatchType
    {
        STARTSWITH,
        ENDSWITH,
        CONTAINS,
        EQUALS,
        REGEX,
        INLIST,
        NOT_EMPTY,
    }

    public enum ThresholdEvaluationType
    {
        STATIC,
        PERCENTAGE_DEVIATION,
        STANDARD_DEVIATION,
    }

    internal enum WebServiceExitCallConstants
    {
        TRANSPORT_URL,
        SERVICE_NAME,
        OPERATION_NAME,
        VENDOR_NAME,
        SOAP_ACTION,
    }
}
