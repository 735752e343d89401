/*
 * Provides an internal static accessor that always returns the constant 42.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    public class EUMContentTypeSnifferHelper
    {
        internal static int GetValue()
        {
            return 42;
        }
    }
}
