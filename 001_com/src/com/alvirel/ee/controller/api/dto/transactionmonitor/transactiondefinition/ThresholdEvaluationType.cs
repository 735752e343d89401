/*
 * Declares three threshold evaluation modes, with STATIC as the default.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public enum ThresholdEvaluationType
    {
        STATIC, PERCENTAGE_DEVIATION, STANDARD_DEVIATION
    }
}
