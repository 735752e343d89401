using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
  ///<summary>Holds static methods that are specifically for the TransactionConfigUpdater class, abstracted out to keep LOC lower.</summary>
  public class TransactionConfigUpdaterHelper
  {
    /// <summary>
    /// Mutable bool box, false until set, so a flag can be shared by reference.
    /// </summary>
    internal sealed class StateHolder {
      internal bool flag;
      internal StateHolder() { }
    }
  }
}
