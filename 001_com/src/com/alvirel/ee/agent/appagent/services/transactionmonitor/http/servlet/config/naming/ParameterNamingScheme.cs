/*
 * Names a transaction from a request parameter. The parameter-name property says which parameter
 * to read, and its first value becomes the name. Null is returned when the parameter is absent or
 * has no values.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
  public class ParameterNamingScheme : AServletNamingScheme
  {
    public const string PARAMETER_NAME = "parameter-name";
    private static readonly ILogger logger = new LazyLogger("com.alvirel.ParameterNamingScheme");

    public override string getName(
      IMatchPointPayload matchPointPayload,
      ADMap<string, string> properties)
    {
      ServletRequest servletRequest = (ServletRequest) matchPointPayload;
      // This reads the literal key, which is the same text as PARAMETER_NAME.
      string key = properties.get("parameter-name");
      ILogger levelFilter = ParameterNamingScheme.logger;
      if (levelFilter.IsDebugEnabled)
        levelFilter.Debug($"looking for cookie name in request [{key}]");
      string[] parameterValues = servletRequest.getParameterValues(key);
      if (parameterValues != null)
      {
        levelFilter = ParameterNamingScheme.logger;
        if (levelFilter.IsDebugEnabled)
          levelFilter.Debug($"Found param name in request [{key}]");
        // For an empty values array, index 0 throws. The catch turns that into a debug message and
        // falls through to the null return.
        try
        {
          return parameterValues[0];
        }
        catch (IndexOutOfRangeException)
        {
          levelFilter = ParameterNamingScheme.logger;
          if (levelFilter.IsDebugEnabled)
            levelFilter.Debug($"Could not find value for parameter [{key}]");
        }
      }
      return null;
    }
  }
}
