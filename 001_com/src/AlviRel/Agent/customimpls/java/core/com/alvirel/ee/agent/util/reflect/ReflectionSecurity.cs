/*
 * Decides whether a reflective getter chain may use a given type or method. When
 * SecureGetterChains is on, types under certain System namespaces and methods with certain names
 * are reported as unsecured. A report marks an optional DataGathererErrorCheck invalid and gives
 * it the message. A shared flag makes the first report of either kind a warning and every later
 * one a debug message.
 */
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.appagent.kernel;
using AlviRel.Log;

namespace AlviRel.Agent.customimpls.java.core.com.alvirel.ee.agent.util.reflect
{
    class ReflectionSecurity
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.data.ReflectionUtility");

        /// <summary>
        /// Shared by both checks and never reset, so only the first unsecured hit in the process is
        /// logged at warning level.
        /// </summary>
        private static bool _reportedSecurityIssue;

        internal static string ErrorMessageType(System.Type type)
        {
            return string.Format("Ignoring custom getter using unsecured type {0}", type);
        }

        internal static string ErrorMessageMethod(System.Type type, string method)
        {
            return string.Format("Ignoring custom getter using unsecured method {0}.{1}", type, method);
        }

        /// <summary>
        /// Matches on the prefix of type.ToString(). System.RuntimeType is exempt even though it
        /// starts with "System.Runtime". For example, "System.Threading.Thread" is reported, while
        /// "System.String" is not. With SecureGetterChains off, the method returns false for every
        /// type.
        /// </summary>
        internal static bool IsUnsecuredType(System.Type type, DataGathererErrorCheck result = null)
        {
            string typeAsString = type.ToString();

            if (!DotNetAgent.Configuration.SecureGetterChains 
                || typeAsString.Equals("System.RuntimeType")
                || (!typeAsString.StartsWith("System.Runtime")
                && !typeAsString.StartsWith("System.AppDomain")
                && !typeAsString.StartsWith("System.Data.SqlClient.SqlCommand")
                && !typeAsString.StartsWith("System.Activator")
                && !typeAsString.StartsWith("System.Threading")))
            {
                return false;
            }

            string errorMessage = ErrorMessageType(type);

            if (result != null)
            {
                result.setValid(false);
                result.setErrorMessage(errorMessage);
            }

            Log.Log(_reportedSecurityIssue ? LogLevel.Debug : LogLevel.Warn, errorMessage);
            _reportedSecurityIssue = true;
            return true;
        }

        /// <summary>
        /// Flags the indexer setter "set_Item" exactly, plus any method starting with Execute,
        /// Save, Open, Send, Receive or Create. For example, "ExecuteReader" is flagged and
        /// "get_Name" is not. type is used only in the message.
        /// </summary>
        internal static bool IsUnsecuredMethod(System.Type type, string method, DataGathererErrorCheck result = null)
        {
            if (!DotNetAgent.Configuration.SecureGetterChains || (method != "set_Item" && !method.StartsWith("Execute") && !method.StartsWith("Save") 
                && !method.StartsWith("Open") && !method.StartsWith("Send") && !method.StartsWith("Receive") && !method.StartsWith("Create")))
            {
                return false;
            }

            string errorMessage = ErrorMessageMethod(type, method);

            if (result != null)
            {
                result.setValid(false);
                result.setErrorMessage(errorMessage);
            }

            Log.Log(_reportedSecurityIssue ? LogLevel.Debug : LogLevel.Warn, errorMessage);
            _reportedSecurityIssue = true;
            return true;
        }
    }
}
