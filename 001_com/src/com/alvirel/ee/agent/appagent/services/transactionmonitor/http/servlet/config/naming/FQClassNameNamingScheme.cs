/*
 * Names a transaction after the class name reported by the servlet request and ignores the
 * configured properties. The payload must be a ServletRequest, or the cast throws.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
  public class FQClassNameNamingScheme : AServletNamingScheme
  {
    public override string getName(
      IMatchPointPayload matchPointPayload,
      ADMap<string, string> properties)
    {
      return ((ServletRequest) matchPointPayload).getClassName();
    }
  }
}
