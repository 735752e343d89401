/*
 * Names a transaction after the servlet. A URI ending in .jsp is used as is; otherwise the servlet
 * name is used, falling back to the URI when there is none. Any exception while reading these also
 * falls back to the URI.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using AlviRel.Log;
using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
  public class ServletNameNamingScheme : AServletNamingScheme
  {
    private static readonly ILogger logger = new LazyLogger("com.alvirel.ServletNameNamingScheme");
    private const string JSP_EXT = ".jsp";

    public override string getName(
      IMatchPointPayload matchPointPayload,
      ADMap<string, string> properties)
    {
      ServletRequest servletRequest = (ServletRequest) matchPointPayload;
      string name;
      try
      {
        // String.EndsWith(string) is case-sensitive, so page.JSP takes the servlet-name path.
        if (servletRequest.getUri().EndsWith(".jsp"))
          return servletRequest.getUri();
        string servletName = servletRequest.getServletName();
        if (servletName != null)
        {
          ILogger levelFilter = ServletNameNamingScheme.logger;
          if (levelFilter.IsDebugEnabled)
            levelFilter.Debug($"servlet name from naming scheme [{servletName}]s");
          return servletName;
        }
        ILogger levelFilter1 = ServletNameNamingScheme.logger;
        if (levelFilter1.IsDebugEnabled)
          levelFilter1.Debug($"servlet name not found using URI [{servletRequest.getUri()}]");
        name = servletRequest.getUri();
      }
      catch (Exception ex)
      {
        ILogger levelFilter = ServletNameNamingScheme.logger;
        if (levelFilter.IsDebugEnabled)
          levelFilter.Debug(ex, $"error getting servlet name using URI [{servletRequest.getUri()}]");
        // The fallback calls getUri again inside the catch, so if getUri itself threw, that
        // exception leaves getName.
        name = servletRequest.getUri();
      }
      return name;
    }
  }
}
