/*
 * Declares twelve application product kinds, from APM = 0 to LICENSE = 11, and two asynchronous
 * transaction configuration modes, with CLASS_METHOD_DEMARCATION as their default.
 */
namespace com.alvirel.ee.controller.api.dto
{
    internal enum ApplicationType
    {
        APM,
        WEB,
        MOBILE,
        DATABASE,
        ANALYTICS,
        INFRA,
        IOT,
        CLOUD_MONITORING,
        SYNTH_API_MONITORING,
        OVERAGE_MONITORING,
        CORE_WEB_VITALS,
        LICENSE,
    }

    public enum AsyncTransactionConfigType
    {
        CLASS_METHOD_DEMARCATION,
        LAST_THREAD_ON_TIER,
    }
}
