/*
 * Abstract base for servlet naming schemes. Each subclass turns a match-point payload plus its
 * configured string properties into a transaction name.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
  public abstract class AServletNamingScheme : INamingScheme
  {
    public abstract string getName(
      IMatchPointPayload matchPointPayload,
      ADMap<string, string> properties);
  }
}
