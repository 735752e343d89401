/*
 * Declares a state type whose single string-representation method always returns null to its
 * callers.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
    public class HeapAllocationState
    {
        [AlviRel.Common.Translation.JavaNotImplemented]
        public string getStringRepresentation()
        {
            return null;
        }
    }
}
