/*
 * Declares three parameter match modes, whose names match PropertyMatchType one for one.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
    public enum ParameterMatchType
    {
        CHECK_FOR_EXISTENCE, CHECK_FOR_NON_EXISTENCE, COMPARE_VALUE
    }

}
