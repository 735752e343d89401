/*
 * Builds the message text and error category for intercepted NLog Logger.Log calls from their raw
 * argument arrays. The getMessage and getErrorKey overrides each forward to a public static twin,
 * so the same logic can also be called without an instance. Both choose an argument layout by
 * array length. When an argument is a log event object, they read its Message or Level member
 * through reflection getters kept in static fields shared by all calls. A message that cannot be
 * built becomes a fixed fallback naming the method, and an error key is produced only for the
 * Error and Fatal levels.
 */
using AlviRel.Agent.Interceptors.loggers;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using System;
using System.Reflection;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// NLog.Logger.Log - interceptor
    /// </summary>
    class NLogLogInterceptor : ANLogMessageInterceptor
    {
        public const string Name = "NLog Log";

        /// <summary>
        /// Reflection getters for the event's Message and Level members. They are passed by ref to
        /// InitOnceGetterDelegate and, being static, are kept for every later call and instance.
        /// </summary>
        static DynamicMethodUtils.SafeGetterDelegate<object, object> _messageGetter;
        static DynamicMethodUtils.SafeGetterDelegate<object, object> _levelGetter;

        #region IInterceptor

        public string InterceptorName { get { return Name; } }

        #endregion //IInterceptor

        public override int getInterceptorId() => -1;

        public override string getName() => Name;

        public override string getDescription() => $"{Name} Interceptor";

        /// <summary>
        /// Reads Message from the event object through the shared getter and returns its ToString.
        /// A null Message gives null, which internalGetMessage then turns into the fallback text.
        /// </summary>
        public static string GetMessageFromLogEventInfo(object logEvent)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _messageGetter, logEvent,
                "Message", false, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var messageObj = _messageGetter.Call(logEvent);
            return messageObj?.ToString();
        }

        /// <summary>
        /// Maps each argument count to one Log call shape. A count of 1 is a lone event. A count of
        /// 2 is a Type plus an event, or a level plus a message factory or value. Counts of 3 to 6
        /// are a level followed by an optional format provider, a format string and its arguments.
        /// A null array or any other count leaves the message null.
        /// </summary>
        public static string internalGetMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            //aggregate all the parameterized string.Format calls to get a complete picture of NLog.Logger.Log()
            string message = null;
            if (paramValues != null)
            {
                switch (paramValues.Length)
                {
                    case 1:
                        {
                            var logEventInfo = paramValues[0];
                            if (logEventInfo != null)
                            {
                                message = GetMessageFromLogEventInfo(logEventInfo);
                            }
                        }
                        break;
                    case 2:
                        {
                            // A Type in the first slot means the second slot holds the event
                            // object; anything else in the first slot is treated as a level
                            // followed by a message source.
                            var type = paramValues[0] as Type;
                            if (type != null)
                            {
                                var logEventInfo = paramValues[1];
                                if (logEventInfo != null)
                                {
                                    message = GetMessageFromLogEventInfo(logEventInfo);
                                }
                            }
                            else
                            {
                                var func = paramValues[1] as Delegate;
                                if (func != null)
                                {
                                    // The delegate is called with no arguments, and its result is
                                    // taken as the message text.
                                    message = (string)func.DynamicInvoke(Array.Empty<object>());
                                }
                                else
                                {
                                    var messageValue = paramValues[1];
                                    if (messageValue != null)
                                    {
                                        message = messageValue.ToString();
                                    }
                                }
                            }
                        }
                        break;
                    case 3:
                        {
                            var messageStr = paramValues[1] as string;
                            if (messageStr != null)
                            {
                                // When the third slot is already an object array, it is spread as
                                // the format arguments, e.g. level, "{0}-{1}", new object[]{1, 2}
                                // gives "1-2". Otherwise it is the single argument, e.g. level, "x
                                // {0}", 5 gives "x 5".
                                var args = paramValues[2] as object[];
                                if (args != null)
                                {
                                    message = string.Format(messageStr, args);
                                }
                                else
                                {
                                    message = string.Format(messageStr, paramValues[2]);
                                }
                            }
                            else
                            {
                                // Without a string in the second slot, a format provider there
                                // means the third slot is a plain value converted to text with
                                // that provider.
                                var provider = paramValues[1] as IFormatProvider;
                                if (provider != null)
                                {
                                    message = Convert.ToString(paramValues[2], provider);
                                }
                            }
                        }
                        break;
                    case 4:
                        {
                            // With four slots, the second is either a provider, making the third
                            // the format and the fourth its arguments, or it is the format string
                            // itself with two separate arguments.
                            var provider = paramValues[1] as IFormatProvider;
                            if (provider != null)
                            {
                                var messageStr = paramValues[2] as string;
                                var args = paramValues[3] as object[];
                                if (messageStr != null)
                                {
                                    if (args != null)
                                    {
                                        message = string.Format(provider, messageStr, args);
                                    }
                                    else
                                    {
                                        message = string.Format(provider, messageStr, paramValues[3]);
                                    }
                                }
                            }
                            else
                            {
                                var messageStr = paramValues[1] as string;
                                if (messageStr != null)
                                {
                                    message = string.Format(messageStr, paramValues[2], paramValues[3]);
                                }
                            }
                        }
                        break;
                    case 5:
                        {
                            var provider = paramValues[1] as IFormatProvider;
                            if (provider != null)
                            {
                                var messageStr = paramValues[2] as string;
                                if (messageStr != null)
                                {
                                    message = string.Format(provider, messageStr, paramValues[3], paramValues[4]);
                                }
                            }
                            else
                            {
                                var messageStr = paramValues[1] as string;
                                if (messageStr != null)
                                {
                                    message = string.Format(messageStr, paramValues[2], paramValues[3], paramValues[4]);
                                }
                            }
                        }
                        break;
                    case 6:
                        {
                            // Six slots are read only as provider, format and three arguments. The
                            // provider is not checked here, and string.Format with a null provider
                            // uses the current culture.
                            var provider = paramValues[1] as IFormatProvider;
                            var messageStr = paramValues[2] as string;
                            if (messageStr != null)
                            {
                                message = string.Format(provider, messageStr, paramValues[3], paramValues[4], paramValues[5]);
                            }
                        }
                        break;
                }
            }
            // Empty text counts as missing too, so callers never get null or empty back; e.g. for
            // methodName "Log" the result is "Message empty or cannot be retrieved type:Log".
            if (string.IsNullOrEmpty(message))
            {
                return "Message empty or cannot be retrieved type:" + methodName;
            }

            return message;

        }

        protected internal override string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            return internalGetMessage(invokedObject, methodName, paramValues, transformationId);
        }

        /// <summary>
        /// Finds the log level from the event's Level member for a lone event or a Type-plus-event
        /// pair, and otherwise from the first argument. Only a level whose ToString is exactly
        /// "Error" or "Fatal" (case-sensitive) yields a key; any other level, or a null one, gives
        /// null.
        /// </summary>
        public static string internalGetErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            object level = null;
            if (paramValues.Length == 1)
            {
                var logEventInfo = paramValues[0];
                if (logEventInfo != null)
                {
                    // Both event branches use the same static _levelGetter.
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _levelGetter, logEventInfo,
                        "Level", false, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    level = _levelGetter.Call(logEventInfo);
                }
            }
            else if (paramValues.Length == 2)
            {
                var type = paramValues[0] as Type;
                if (type != null)
                {
                    var logEventInfo = paramValues[1];
                    if (logEventInfo != null)
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate(ref _levelGetter, logEventInfo,
                            "Level", false, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        level = _levelGetter.Call(logEventInfo);
                    }
                }
                else
                {
                    level = paramValues[0];
                }
            }
            else
            {
                level = paramValues[0];
            }
            if (level != null)
            {
                var l = level.ToString();
                if (l.Equals("Error"))
                {
                    return ".NET Logger Error Messages";
                }
                if (l.Equals("Fatal"))
                {
                    return ".NET Logger Fatal Messages";
                }
            }
            return null;
        }

        protected internal override string getErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return internalGetErrorKey(invokedObject, className, methodName, paramValues, transformationId);
        }
    }
}
