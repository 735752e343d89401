namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    /// <summary>
    /// Placeholder class that provides the id of the EUM response decorator.
    /// </summary>
    public class EUMGenericResponseDecoratorHelper
    {
        /// <summary>
        /// Fixed id of the EUM response decorator, returned as is.
        /// </summary>
        internal static int getEumDecoratorId()
        {
            return 32;
        }
    }
}
