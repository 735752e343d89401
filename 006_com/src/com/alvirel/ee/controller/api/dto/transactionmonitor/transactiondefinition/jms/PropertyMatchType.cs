/*
 * Same three members in the same order as ParameterMatchType; the default is CHECK_FOR_EXISTENCE.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    public enum PropertyMatchType
    {
        CHECK_FOR_EXISTENCE,
        CHECK_FOR_NON_EXISTENCE,
        COMPARE_VALUE
    }
}
