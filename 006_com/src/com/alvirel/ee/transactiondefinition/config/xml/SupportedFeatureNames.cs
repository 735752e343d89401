/*
 * String identifiers for features, held as constants in a class of default internal access; some
 * values carry a version suffix such as -v1 or -v2 that the constant name may leave out.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml
{
    class SupportedFeatureNames
    {
        public const string BACKEND_CONFIG_V2 = "backend-config-v2";
        public const string ANALYTICS_BT_TYPE_CONVERSION = "analytics-bt-type-conversion";
        public const string TRANSACTION_MATCH_POINT_CONFIG_V2 = "transaction-match-point-config-v2";
        public const string AGENTLESS_ANALYTICS = "agentless-analytics-v1";
        public const string AUTO_DATA_COLLECTION = "auto-data-collection-v1";
        public const string SERVICE_MONITORING = "service-monitoring";
    }
}
