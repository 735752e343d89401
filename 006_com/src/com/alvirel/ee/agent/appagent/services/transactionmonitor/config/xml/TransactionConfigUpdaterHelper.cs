using com.alvirel.agent.threading.services;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.snapshot;
using com.alvirel.ee.controller.api.dto.transactionmonitor.chart;
using com.alvirel.ee.controller.api.dto.transactionmonitor.discovery;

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
