/*
 * Provides an internal static accessor that always returns the constant 32.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    public class EUMGenericResponseDecoratorHelper
    {
        internal static int GetValue()
        {
            return 32;
        }
    }
}
