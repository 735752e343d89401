/*
 * Names a transaction after a cookie value. The cookie-name property says which cookie to use, and
 * the first request cookie with that exact name supplies the name. Null is returned when no cookie
 * matches.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
  public class CookieNamingScheme : AServletNamingScheme
  {
    public const string COOKIE_NAME = "cookie-name";
    private static readonly ILogger logger = new LazyLogger("com.alvirel.CookieNamingScheme");

    public override string getName(
      IMatchPointPayload matchPointPayload,
      ADMap<string, string> properties)
    {
      ServletRequest servletRequest = (ServletRequest) matchPointPayload;
      // This reads the literal key rather than COOKIE_NAME; both hold the same text.
      string key = properties.get("cookie-name");
      ILogger levelFilter = CookieNamingScheme.logger;
      if (levelFilter.IsDebugEnabled)
        levelFilter.Debug($"looking for cookie name in request [{key}]");
      foreach (RequestCookie cookie in servletRequest.getCookies())
      {
        levelFilter = CookieNamingScheme.logger;
        if (levelFilter.IsDebugEnabled)
          levelFilter.Debug($"cookie name in request [{cookie.getName()}]");
        // String.Equals is ordinal and case-sensitive, so SessionId and sessionid count as
        // different cookies.
        if (cookie.getName().Equals(key))
          return cookie.getValue();
      }
      levelFilter = CookieNamingScheme.logger;
      if (levelFilter.IsDebugEnabled)
        levelFilter.Debug("cookie not found in request");
      return null;
    }
  }
}
