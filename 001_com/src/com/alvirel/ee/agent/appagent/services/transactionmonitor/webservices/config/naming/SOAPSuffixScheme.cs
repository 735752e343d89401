/*
 * PARAM_VALUE is the only suffix scheme, so it is also the enum's default value.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming
{
    public enum SOAPSuffixScheme
    {
        PARAM_VALUE
    }
}
