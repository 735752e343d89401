namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    /// <summary>
    /// Placeholder class that provides the id of the EUM content type sniffer.
    /// </summary>
    public class EUMContentTypeSnifferHelper
    {
        /// <summary>
        /// Fixed id of the EUM content type sniffer, returned as is.
        /// </summary>
        internal static int getEumContentSnifferId()
        {
            return 42;
        }
    }
}
