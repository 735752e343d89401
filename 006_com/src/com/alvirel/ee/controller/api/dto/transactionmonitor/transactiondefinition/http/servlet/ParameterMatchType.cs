/*
 * Three ways to test a parameter: it exists, it does not exist, or its value is compared.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
    public enum ParameterMatchType
    {
        CHECK_FOR_EXISTENCE,
        CHECK_FOR_NON_EXISTENCE,
        COMPARE_VALUE
    }
}
