/*
 * Declares a separate naming scheme type that adds no members, so it names transactions exactly as
 * URINamingScheme does.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
  public class ControllerActionFallbackToURINamingScheme : URINamingScheme
  {
  }
}
