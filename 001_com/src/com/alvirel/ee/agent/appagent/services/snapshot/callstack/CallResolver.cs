/*
 * Turns the class and method name of a sampled frame into a display name and a call type, taking
 * the results from ResolvedCallCache. It first asks the current snapshot service to classify the
 * class, and a classification that carries a call type wins outright. Otherwise it tries one
 * route: ColdFusion name decoding if that flag is set, else JRuby script naming if that flag is
 * set, else a proxy lookup on the part of the class name before its first '$'. If that route
 * yields nothing, it falls back to a plain class:method name typed as POCO on .NET and as POJO
 * elsewhere.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    using AlviRel.Log;
    using ResolvedCall = com.alvirel.ee.controller.api.dto.transactionmonitor.ResolvedCall;
    using ResolvedCallCache = com.alvirel.ee.controller.api.dto.transactionmonitor.ResolvedCallCache;
    using AgentProperties = com.alvirel.ee.agent.appagent.kernel.AgentProperties;
    using ITransactionSnapshotService = com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService;
    using CallIdentificationData = com.alvirel.ee.agent.appagent.services.snapshot.spi.CallIdentificationData;
    using TransactionMonitoringService = com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService;
    using CallType = com.alvirel.ee.controller.api.constants.CallType;
    using CallTypeConverter = com.alvirel.ee.util.dtoconvert.CallTypeConverter;
    using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
    using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;

    public class CallResolver
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.CallResolver");

        private const string FUNC = "$func";
        /// <summary>
        /// This must equal the length of FUNC, because it is used to skip past that marker to reach
        /// the function name.
        /// </summary>
        private const int FUNC_LENGTH = 5;
        private const string DOT = ".";
        /// <summary>
        /// Wherever this text appears in a ColdFusion class name, it is replaced by DOT when the
        /// script path is rebuilt.
        /// </summary>
        private const string ENCODED_DOT = "2e";
        private const string TRAILING_DIGITS = "\\d+$"; // regular expression to match trailing digits

        public virtual ResolvedCall resolveCall(string className, string methodName, string fileName, bool coldFusionRequest, bool jRubyRequest)
        {
            // The service is fetched through the global transaction monitor on every call, so
            // whichever snapshot service is current decides the classification.
            ITransactionSnapshotService snapshotService = TransactionMonitoringService.getTransactionMonitor().getSnapshotService();
            CallIdentificationData callIdentificationData = snapshotService.resolveCall(className);
            // A lookup result that has no call type counts as unresolved, the same as a null
            // result.
            if (callIdentificationData == null || (callIdentificationData.getCallType()) == null)
            {
                //ColdFusion pre resolution provides better results than our taxonomy
                if (coldFusionRequest)
                {
                    // A null result from these helpers means the name did not match their pattern,
                    // and control falls through to the generic fallback below.
                    ResolvedCall resolvedCall = resolveColdFusionRequest(className, methodName);
                    if (resolvedCall != null)
                    {
                        return resolvedCall;
                    }
                }
                else if (jRubyRequest)
                {
                    ResolvedCall resolvedCall = resolveJRubyRequest(className, fileName);
                    if (resolvedCall != null)
                    {
                        return resolvedCall;
                    }
                }
                else if (className.Contains("$"))
                {
                    // Only the text before the first '$' is looked up; for example, "Foo$Proxy12"
                    // looks up "Foo". When that lookup has a call type, the result reads "Proxy
                    // For <name>:<method>".
                    string nameBeforeDollar = className.Substring(0, className.IndexOf("$"));
                    callIdentificationData = snapshotService.resolveCall(nameBeforeDollar);

                    if (callIdentificationData != null)
                    {
                        if (callIdentificationData.getCallType() != null)
                        {
                            return ResolvedCallCache.acquireFourString("Proxy For ", callIdentificationData.getIdentificationName(), ":", methodName, CallTypeConverter.convert(callIdentificationData.getCallType()));
                        }
                    }
                }

                if (methodName == null)
                {
                    // Replacing null with "null" keeps the Contains check and the concatenation
                    // below from failing.
                    methodName = "null";
                }

                // A constructor is recognised by ".ctor" anywhere in the method name, but only
                // when there is no lookup result at all. A result that exists but lacks a call
                // type still takes the class:method form.
                if (callIdentificationData == null && methodName.Contains(".ctor"))
                {
                    return ResolvedCallCache.acquireTwoString("Constructor of " , className, getUnresolvedCallType());
                }

                return ResolvedCallCache.acquireThreeString(className, ":", methodName, getUnresolvedCallType());
            }
            else
            {
                // For a resolved class, the identification name replaces the class name, and the
                // method name is kept as given.
                return ResolvedCallCache.acquireThreeString(callIdentificationData.getIdentificationName(), ":", methodName, CallTypeConverter.convert(callIdentificationData.getCallType()));
            }
        }

        private CallType? getUnresolvedCallType()
        {
            if (AgentProperties.getInstance().isDotNet())
            {
                return CallType.POCO;
            }
            else
            {
                return CallType.POJO;
            }
        }

        private ResolvedCall resolveJRubyRequest(string className, string fileName)
        {
            // Only classes that start with "ruby.jit." and have a known file name qualify. The
            // method name is derived from the class name, and the result reads file.method with
            // type JRUBY.
            if (className.StartsWith("ruby.jit.") && fileName != null)
            {
                string method = StringOperations.resolveJRubyScriptMethodName(className, logger);

                if (method != null)
                {
                    return ResolvedCallCache.acquireThreeString(fileName, DOT, method, CallType.JRUBY);
                }
            }
            return null;
        }

        private ResolvedCall resolveColdFusionRequest(string className, string methodName)
        {
            
            // Class names that do not start with "cf" return null, which sends the caller to its
            // fallback.
            if (className.StartsWith("cf"))
            {
                //Remove "cf".  The full cf class name looks like cf<pathToScript>+clinit-funcname+
                if (className.Contains(FUNC) && (methodName.Equals("runFunction") || methodName.Equals("<clinit>")))
                {
                    int funcIndex = className.IndexOf(FUNC);
                    string scriptName = StringRegexOperations.Split(className.Substring(2, funcIndex - 2).Replace(ENCODED_DOT, DOT), TRAILING_DIGITS)[0];
                    string funcName = className.Substring(funcIndex + FUNC_LENGTH);

                    // The guard avoids building the interpolated string when tracing is off.
                    if (logger.IsTraceEnabled)
                    {
                        logger.Trace($"Resolved ColdFusion ['{className}' : '{methodName}'] to script {scriptName} function {funcName}");
                    }
                    return ResolvedCallCache.acquireThreeString(scriptName, ":", funcName, CallType.COLD_FUSION_FUNCTION);
                }
                // Any other cf class names a whole script: the "cf" prefix is stripped, dots are
                // decoded, and trailing digits are dropped. For example, "cfindex2ecfm12" becomes
                // "index.cfm", typed COLD_FUSION_SCRIPT.
                string cleanedClassName = StringRegexOperations.Split(className.Substring(2).Replace(ENCODED_DOT, DOT), TRAILING_DIGITS)[0];
                if(logger.IsTraceEnabled)
                {
                    logger.Trace($"Resolved ColdFusion ['{className}' : '{methodName}'] to script {cleanedClassName}");
                }
                return ResolvedCallCache.acquireOneString(cleanedClassName, CallType.COLD_FUSION_SCRIPT);
            }
            return null;
        }
    }
}
