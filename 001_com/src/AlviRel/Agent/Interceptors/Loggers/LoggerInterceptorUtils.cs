/*
 * Rebuilds the text of a log call from its raw argument array, choosing a case by argument count
 * and argument types. Null or unmatched arrays, and counts outside one to four, give an empty
 * string.
 */
using System;
using AlviRel.Common.Utilities;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;

namespace AlviRel.Agent.Interceptors.loggers
{
    internal class LoggerInterceptorUtils
    {
        public static string getLog4NetMessageFromParameterValues(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            var msg = string.Empty;
            if (paramValues != null)
            {
                // One argument is taken as the message itself; a null message leaves the result
                // empty.
                if (paramValues.Length == 1)
                {
                    var message = paramValues[0];
                    if (message != null)
                    {
                        msg = message.ToString();
                    }
                }
                else if (paramValues.Length == 2)
                {
                    // Two arguments ending in an exception give message text, a comma and the
                    // stack trace, for example "failed,   at X.Y()". A null message gives an empty
                    // string even when an exception is present.
                    var exception = paramValues[1] as Exception;
                    if (exception != null)
                    {
                        var message = paramValues[0];
                        if (message != null)
                        {
                            msg = message.ToString();
                            msg = msg + "," + exception.StackTrace;
                        }
                    }
                    else
                    {
                        // Otherwise the first argument is a format. An object[] second argument is
                        // expanded as the argument list, and any other value is one argument, so
                        // ["User {0}", "bob"] gives "User bob". A null or empty format gives an
                        // empty string.
                        var format = paramValues[0] as string;
                        var args = paramValues[1];
                        var moreArgs = paramValues[1] as object[];
                        if (!string.IsNullOrEmpty(format))
                        {
                            if (moreArgs != null)
                            {
                                msg = string.Format(format, moreArgs);
                            }
                            else
                            {
                                msg = string.Format(format, args);
                            }
                        }
                    }
                }
                else if (paramValues.Length == 3)
                {
                    // Three arguments starting with an IFormatProvider are read as provider,
                    // format and object[] args, and both must be present. Otherwise they are read
                    // as a format with two arguments.
                    var formatProvider = paramValues[0] as IFormatProvider;
                    if (formatProvider != null)
                    {
                        var format = paramValues[1] as string;
                        var args = paramValues[2] as object[];
                        if (format != null && args != null)
                        {
                            msg = string.Format(formatProvider, format, args);
                        }
                    }
                    else
                    {
                        var format = paramValues[0] as string;
                        var arg1 = paramValues[1];
                        var arg2 = paramValues[2];
                        if (format != null)
                        {
                            msg = string.Format(format, arg1, arg2);
                        }
                    }
                }
                else if (paramValues.Length == 4)
                {
                    // Four arguments are always read as a format followed by three arguments.
                    var format = paramValues[0] as string;
                    var arg1 = paramValues[1];
                    var arg2 = paramValues[2];
                    var arg3 = paramValues[3];
                    if (format != null)
                    {
                        msg = string.Format(format, arg1, arg2, arg3);
                    }
                }
            }

            return msg;
        }
    }
}
