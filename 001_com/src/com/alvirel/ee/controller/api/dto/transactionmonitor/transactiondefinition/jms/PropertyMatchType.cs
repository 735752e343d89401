/*
 * Declares three property match modes, whose names match ParameterMatchType one for one.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms
{
    public enum PropertyMatchType
    {
        CHECK_FOR_EXISTENCE, CHECK_FOR_NON_EXISTENCE, COMPARE_VALUE
    }

}
