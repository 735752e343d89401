/*
 * Declares twelve internal application kinds, from APM at 0 to LICENSE at 11.
 */
namespace com.alvirel.ee.controller.api.dto
{
    internal enum ApplicationType
    {
        APM, WEB, MOBILE, DATABASE, ANALYTICS, INFRA,
        IOT, CLOUD_MONITORING, SYNTH_API_MONITORING,
        OVERAGE_MONITORING, CORE_WEB_VITALS, LICENSE
    }
}
