/*
 * Scope of an exit component: local, cross application, or federated.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public enum ExitComponentScope
    {
        LOCAL,
        CROSS_APPLICATION,
        FEDERATED
    }
}
