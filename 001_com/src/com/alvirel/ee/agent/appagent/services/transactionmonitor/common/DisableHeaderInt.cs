/*
 * Decides from a CorrelationHeader whether correlation should be disabled.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public interface DisableHeaderInt
    {
        bool shouldDisableCorrelation(CorrelationHeader corHeader);
    }
}
