/*
 * Element names for web service entry point rules, adding to the names inherited from TagNames.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.webservices
{
    using com.alvirel.ee.transactiondefinition.config.xml.boot;


    internal class WebServiceEntryPointTagNames : TagNames
    {
        public const string WEB_SERVICE_ENTRY_POINTS = "web-service-entry-points";

        /// <summary>
        /// WebServiceMatchRuleGenerator returns this same value as a literal rather than using this
        /// constant, so the two must change together.
        /// </summary>
        public const string WEB_SERVICE_RULE = "web-service-rule";
        public const string WEB_SERVICE_NAME = "web-service-name";
        public const string WEB_SERVICE_PORT = "web-service-port";

        public const string OPERATION_NAME = "operation-name";

        public const string TRANSPORT_URL = "transport-url";

        public const string ENDPOINT_INTERFACE = "endpoint-interface";
    }
}
