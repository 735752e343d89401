/*
 * Property source that resolves keys against a servlet request by running a getter chain on it
 * through reflection. If the app has loaded its parameters, the whole key runs as a getter chain
 * on the raw request object. Otherwise the key must match an indexer-style pattern naming a
 * parameter. That parameter's first value is then either returned directly or used as the object
 * for the rest of the chain.
 */
using System;
using System.Text.RegularExpressions;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.util.reflect;
using AlviRel.Log;
using Match = System.Text.RegularExpressions.Match;

using JavaProperties = AlviRel.Agent.java.util.Properties;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
  public class PropertiesCustom : JavaProperties
  {
    /// <summary>
    /// Both patterns capture a parameter word and an optional trailing getter chain, with an
    /// optional string/ prefix before the name. For example, [user].Length gives param user and
    /// getter Length, while get_Item(user) gives param user with no getter.
    /// </summary>
    private static Regex[] regexes = new Regex[2]
    {
      new Regex("^\\s*\\[(\\s*string/\\s*)?(?<param>\\w+)\\s*\\]\\s*\\.?(?<getter>\\w.*)?\\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled),
      new Regex("^\\s*get_Item\\((\\s*string/\\s*)?(?<param>\\w+)\\s*\\)\\s*\\.?(?<getter>\\w.*)?\\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled)
    };
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.URIPrefixNamingScheme");
    internal readonly ServletRequest servletRequest;
    private const string parameter = "(\\s*string/\\s*)?(?<param>\\w+)\\s*";
    private const string tailregex = "\\s*\\.?(?<getter>\\w.*)?\\s*$";
    private const string regex1 = "^\\s*\\[(\\s*string/\\s*)?(?<param>\\w+)\\s*\\]\\s*\\.?(?<getter>\\w.*)?\\s*$";
    private const string regex2 = "^\\s*get_Item\\((\\s*string/\\s*)?(?<param>\\w+)\\s*\\)\\s*\\.?(?<getter>\\w.*)?\\s*$";

    public PropertiesCustom(ServletRequest servletRequest) => this.servletRequest = servletRequest;

    public override string getProperty(string key, string defaultValue)
    {
      object request = this.servletRequest.getRequest();
      if (!this.servletRequest.isAppHasLoadedParameters())
      {
        // This is cleared so that, if no pattern matches, the null check below returns
        // defaultValue instead of running the key on the raw request.
        request = null;
        try
        {
          foreach (Regex regex in PropertiesCustom.regexes)
          {
            Match match = regex.Match(key);
            if (match.Success)
            {
              string[] parameterValues = this.servletRequest.getParameterValues(match.Groups["param"].Value);
              if (parameterValues.Length == 0)
                return defaultValue;
              Group group = match.Groups["getter"];
              if (group.Captures.Count == 0)
                return parameterValues[0];
              request = parameterValues[0];
              key = group.Captures[0].Value;
              break;
            }
          }
          if (request == null)
            return defaultValue;
        }
        catch (Exception)
        {
          return defaultValue;
        }
      }
      return this.runGetterChain(request, key);
    }

    protected string runGetterChain(object request, string getterChain)
    {
      try
      {
        return Convert.ToString(ReflectionUtility.invokeSimpleGetterRecursiveWithString(request, getterChain, null, true));
      }
      catch (ReflectionException ex)
      {
        if (!ex.isCached())
          PropertiesCustom.Log.Warn($"Error executing getter chain [{getterChain}] on request object");
      }
      // Reflection failures return the text ERROR rather than defaultValue. A warning is logged
      // only when the exception is not cached.
      return "ERROR";
    }
  }
}
