using System;
using System.Linq;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;

namespace AlviRel.Agent.Interceptors
{
    using System;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;

    /// <summary>
    /// Turns NLog logging calls into a message text and an error key; Error* calls map to the error
    /// category, Fatal* calls to the fatal category.
    /// </summary>
    class NLogMessageInterceptor : loggers.ANLogMessageInterceptor
    {
        public const string Name = "NLog Message";
        public string InterceptorName => Name;

        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        public override string getName()
        {
            return Name;
        }

        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        public override string getDescription()
        {
            return "NLog Message Interceptor";
        }
        
        /// <summary>
        /// Calculate the log message from the intercepted methods' parameter
        /// </summary>
        /// <returns>the log message, or a placeholder text if none can be computed</returns>
        public static string internalGetMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            string logMsg = null;
            if (paramValues != null)
            {
                int numParams = paramValues.Length;
                // The overload is recognised only by argument count and the runtime type of the
                // first argument; counts other than one to four leave the message unset and
                // produce the placeholder text.
                switch (numParams)
                {
                    case 1:
                        // A delegate argument is invoked here to build the message, so the logging
                        // call's callback runs inside the agent; a non-string result makes the
                        // cast throw.
                        if (paramValues[0] is Delegate)
                        {
                            Delegate action = (Delegate)paramValues[0];
                            logMsg = (string)action.DynamicInvoke(Array.Empty<object>());
                        }
                        else
                        {
                            logMsg = paramValues[0]?.ToString();
                        }
                        break;
                    case 2:
                        // A provider paired with a message object converts the object to text with
                        // that provider; braces in the text are kept as they are.
                        if (paramValues[0] is IFormatProvider format)
                        {
                            // (provider, message object)
                            logMsg = Convert.ToString(paramValues[1], format);
                        }
                        else if (paramValues[0] is string msgStr && paramValues[1] is object[] inserts)
                        {
                            // (message string, params object[] inserts)
                            logMsg = string.Format(msgStr, inserts);
                        }
                        else if (paramValues[0] is string msgStrSingle)
                        {
                            // (message string, one object)
                            logMsg = string.Format(msgStrSingle, paramValues[1]);
                        }
                        break;
                    case 3:
                        if (paramValues[0] is IFormatProvider formatProvider)
                        {
                            // (provider, message string, params object[] inserts)
                            if (paramValues[1] is string frmtString && paramValues[2] is object[] argsObjs)
                            {
                                logMsg = string.Format(formatProvider, frmtString, argsObjs);
                            }
                            else
                            {
                                // (provider, message string, one object)
                                logMsg = string.Format(formatProvider, paramValues[1] as string, paramValues[2]);
                            }
                        }
                        else if (paramValues[0] is string requestMsg)
                        {
                            // (message string, two objects)
                            logMsg = string.Format(requestMsg, paramValues[1], paramValues[2]);
                        }
                        break;
                    // With a provider first but no string second, nothing is formatted and the
                    // placeholder text is returned.
                    case 4:  // provider, message, p1, p2 or message, p1, p2, p3
                        if (paramValues[0] is IFormatProvider iFormatProvider)
                        {
                            if (paramValues[1] is string formatedMsg)
                            {
                                logMsg = string.Format(iFormatProvider, formatedMsg, paramValues[2], paramValues[3]);
                            }
                        }
                        else if (paramValues[0] is string msg)
                        {
                            logMsg = string.Format(msg, paramValues[1], paramValues[2], paramValues[3]);
                        }
                        break;
                }
            }

            // Null and empty messages are treated alike, so an explicitly empty log message is
            // reported as the placeholder naming the method.
            if (string.IsNullOrEmpty(logMsg))
            {
                return "Message empty or cannot be retrieved type:" + methodName;
            }

            return logMsg;
        }

        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        protected internal override string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            return internalGetMessage(invokedObject, methodName, paramValues, transformationId);
        }

        /// <summary>
        /// Calculate the error key for the error message logged
        /// </summary>
        /// <returns>the error key or null if none can be derived from the method name</returns>
        public static string internalGetErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Matching is by prefix and is case-sensitive, so "ErrorException" also counts as an
            // error while "error" gets no key.
            if (methodName.StartsWith("Error"))
            {
                return ".NET Logger Error Messages";
            }
            else if (methodName.StartsWith("Fatal"))
            {
                return ".NET Logger Fatal Messages";
            }
            // A null key means the call is not reported as a logger error message.
            return null;
        }

        protected internal override string getErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
            return NLogMessageInterceptor.internalGetErrorKey(invokedObject, className, methodName, paramValues, transformationId);
        }
    }
}
