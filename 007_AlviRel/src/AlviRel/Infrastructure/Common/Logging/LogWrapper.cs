/*
 * Formats log lines and sends them to an ILogger at the matching level, only when that level is
 * enabled. Every line has the form "<level letter> <section, padded or cut to 24 characters> :
 * <message>". Overloads that take parameters first fill the message as a composite format. If that
 * formatting throws, the raw text with the parameters appended is used instead, and the failure is
 * reported to a separate logger. LogException writes an exception, its inner exceptions and its
 * stack trace as a series of Error lines.
 */
using System;
using System.Globalization;
using System.Text;
using AlviRel.Log;

namespace AlviRel.Infrastructure.Common.Logging
{
    internal static class LogWrapper
    {
        #region Constants

        private const string DefaultNullOrEmtpyMessageReplacement = "No log message provided";
        private const string LogMessageFormat = "{0} {1} : {2}";
        private const string DefaultSeparator = " ";
        private const int MaxSectionNameLength = 24;
        private const int MaxLogLevelLength = 1;

        #endregion

        /// <summary>
        /// Receives reports of this class's own formatting failures, kept apart from the logger the
        /// caller passes in.
        /// </summary>
        private static readonly LazyLogger failureLogger = new LazyLogger("AlviRel.Infrastructure.Logging");

        /// <summary>
        /// Each public method checks the level flag before formatting, so nothing is built when the
        /// level is off.
        /// </summary>
        public static void LogDebug(ILogger logger, string sectionName, string message, object[] parameters)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(CreateFormatedMessage(LogLevel.Debug, sectionName, message, parameters));
            }
        }

        public static void LogDebug(ILogger logger, string sectionName, string message)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(CreateFormatedMessage(LogLevel.Debug, sectionName, message));
            }
        }

        public static void LogInformation(ILogger logger, string sectionName, string message, object[] parameters)
        {
            if (logger.IsInfoEnabled)
            {
                logger.Info(CreateFormatedMessage(LogLevel.Information, sectionName, message, parameters));
            }
        }

        public static void LogInformation(ILogger logger, string sectionName, string message)
        {
            if (logger.IsInfoEnabled)
            {
                logger.Info(CreateFormatedMessage(LogLevel.Information, sectionName, message));
            }
        }

        public static void LogWarning(ILogger logger, string sectionName, string message, object[] parameters)
        {
            if (logger.IsWarnEnabled)
            {
                logger.Warn(CreateFormatedMessage(LogLevel.Warning, sectionName, message, parameters));
            }
        }
        
        public static void LogWarning(ILogger logger, string sectionName, string message)
        {
            if (logger.IsWarnEnabled)
            {
                logger.Warn(CreateFormatedMessage(LogLevel.Warning, sectionName, message));
            }
        }

        public static void LogError(ILogger logger, string sectionName, string message, object[] parameters)
        {
            if (logger.IsErrorEnabled)
            {
                logger.Error(CreateFormatedMessage(LogLevel.Error, sectionName, message, parameters));
            }
        }

        public static void LogError(ILogger logger, string sectionName, string message)
        {
            if (logger.IsErrorEnabled)
            {
                logger.Error(CreateFormatedMessage(LogLevel.Error, sectionName, message));
            }
        }

        public static void LogFatalError(ILogger logger, string sectionName, string message, object[] parameters)
        {
            if (logger.IsFatalEnabled)
            {
                logger.Fatal(CreateFormatedMessage(LogLevel.FatalError, sectionName, message, parameters));
            }
        }

        public static void LogFatalError(ILogger logger, string sectionName, string message)
        {
            if (logger.IsFatalEnabled)
            {
                logger.Fatal(CreateFormatedMessage(LogLevel.FatalError, sectionName, message));
            }
        }




        public static void LogException(ILogger logger, string sectionName, Exception exception)
        {
            // A null exception logs nothing. Otherwise the outer message goes out first, then each
            // inner message from outermost to innermost, then the stack trace if there is one,
            // each as a separate Error line.
            if (exception != null)
            {
                LogError(logger, sectionName, exception.Message);

                for (Exception innerException = exception.InnerException; innerException != null; innerException = innerException.InnerException)
                {
                    LogError(logger, sectionName, innerException.Message);
                }
                if (exception.StackTrace != null)
                {
                    LogError(logger, sectionName, exception.StackTrace);
                }
            }
        }

        private static string CreateFormatedMessage(LogLevel logLevel, string sectionName, string message)
        {
            // Null or empty text is replaced by the fixed default text. This includes the null
            // that CreateCombinedMessage returns for an empty format.
            if (string.IsNullOrEmpty(message))
            {
                message = DefaultNullOrEmtpyMessageReplacement;
            }

            if (sectionName == null)
            {
                sectionName = string.Empty;
            }

            // Makes the section column exactly 24 characters wide: a 6-character name gets 18
            // trailing spaces, and a 30-character name keeps only its first 24 characters.
            int sectionNameLength = sectionName.Length;
            if (sectionNameLength < MaxSectionNameLength)
            {
                sectionName = sectionName.PadRight(MaxSectionNameLength);
            }
            else if (sectionNameLength > MaxSectionNameLength)
            {
                sectionName = sectionName.Substring(0, MaxSectionNameLength);
            }

            // The level column is the first letter of the enum name. For example, Warning with
            // section "Config" and message "Done" gives "W Config", then 18 spaces, then " :
            // Done".
            return string.Format(LogMessageFormat, logLevel.ToString().Substring(0,MaxLogLevelLength), sectionName, message);
        }

        private static string CreateFormatedMessage(LogLevel logLevel, string sectionName, string message, object[] parameters)
        {
            return CreateFormatedMessage(logLevel, sectionName, CreateCombinedMessage(message, parameters)); 
        }

        private static string CreateCombinedMessage(string message, object[] parameters)
        {
            string finalMessage;

            if (string.IsNullOrEmpty(message))
            {
                finalMessage = null;
            }
            else
            {
                try
                {
                    // Formats with the current culture. A mismatch, such as "Value {0} of {1}"
                    // with only one parameter, throws FormatException and takes the fallback path.
                    finalMessage = string.Format(CultureInfo.CurrentCulture, message, parameters);
                }
                catch (Exception exception)
                {
                    // Keeps the unformatted text and appends each parameter after a space, giving
                    // for example "Value {0} of {1} a". A null parameter adds only the space.
                    StringBuilder fallbackMessage = new StringBuilder(message);

                    if (parameters != null)
                    {
                        foreach (object parameter in parameters)
                        {
                            fallbackMessage.Append(DefaultSeparator);
                            fallbackMessage.Append(parameter ?? string.Empty);
                        }
                    }

                    finalMessage = fallbackMessage.ToString();
                    // The failure goes to failureLogger together with the fallback text, and the
                    // caller's line is still written.
                    failureLogger.Error(string.Format(AlviRel.Properties.LoggingResources.LogWrapper_CreateCombinedMessageFailed, finalMessage, exception.Message));
                }
            }

            return finalMessage;
        }
    }
}
