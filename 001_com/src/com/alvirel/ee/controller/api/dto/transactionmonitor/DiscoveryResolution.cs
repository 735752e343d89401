/*
 * Declares three discovery resolution choices, with FIRST_ENTRY_POINT at 0.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public enum DiscoveryResolution
    {
        FIRST_ENTRY_POINT, FIRST_INVOCATION_OF_ENTRY_POINT_TYPE,
        ALL_ENTRY_POINT_INVOCATIONS
    }
}
