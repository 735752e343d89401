/*
 * Writes log lines for one named logger under a fixed section name. For each level there are six
 * overloads: the message comes either from a ResourceManager key or as literal text, and is logged
 * as is, with one string parameter, or with a params array. Every overload checks that the level
 * is enabled, resolves the resource text if needed, and hands off to LogWrapper, which checks the
 * level again and formats the line. A resource that cannot be resolved falls back to its
 * identifier, and the problem is reported through the shared static failureLogger.
 */
using System;
using System.Resources;
using AlviRel.Log;
using AlviRel.Properties;

namespace AlviRel.Infrastructure.Common.Logging
{
    public class Logger
    {
        #region Variables

        /// <summary>
        /// Set only by LogManager.GetLogger through a ref argument in the constructor, which C#
        /// allows for a readonly field there. All methods use it without a null check.
        /// </summary>
        [NonSerialized]
        private readonly ILogger logger;
        /// <summary>
        /// Section prefix for every line this instance writes. It may be null, in which case
        /// LogWrapper writes a blank 24-character column.
        /// </summary>
        private readonly string sectionName;

#endregion

        /// <summary>
        /// Only loggerName is validated: a null or empty name throws ArgumentException before any
        /// logger is requested.
        /// </summary>
        public Logger(string loggerName, string sectionName)
        {
            if (string.IsNullOrEmpty(loggerName))
            {
                throw new ArgumentException(Resources.Logger_LoggerNameNotFound);
            }
            this.sectionName = sectionName;
            LogManager.GetLogger(ref logger, loggerName);
        }

        #region Log Debug methods
        /// <summary>
        /// Checks the level before calling GetResourceString, so a disabled level costs no resource
        /// lookup.
        /// </summary>
        public void LogDebug(ResourceManager resourceManager, string messageIdentifier)
        {
            if (logger.IsDebugEnabled)
            {
                LogWrapper.LogDebug(logger, sectionName, GetResourceString(resourceManager, messageIdentifier));
            }
        }
        /// <summary>
        /// Wraps the single string in a one-element array so that it fills {0} in the resource
        /// text.
        /// </summary>
        public void LogDebug(ResourceManager resourceManager, string messageIdentifier, string parameter)
        {
            if (logger.IsDebugEnabled)
            {
                LogWrapper.LogDebug(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), new object[] { parameter });
            }
        }

        /// <summary>
        /// With parameters, the resource text is treated as a composite format. If formatting
        /// fails, LogWrapper logs the text with the parameters appended instead.
        /// </summary>
        public void LogDebug(ResourceManager resourceManager, string messageIdentifier, params object[] parameters)
        {
            if (logger.IsDebugEnabled)
            {
                LogWrapper.LogDebug(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), parameters);
            }
        }

        /// <summary>
        /// Without parameters, the message is inserted as is, so braces in it are not treated as
        /// placeholders.
        /// </summary>
        public void LogDebug(string message)
        {
            if (logger.IsDebugEnabled)
            {
                LogWrapper.LogDebug(logger, sectionName, message);
            }
        }

        /// <summary>
        /// Same as the params overload with one argument; a null parameter is formatted as empty.
        /// </summary>
        public void LogDebug(string message, string parameter)
        {
            if (logger.IsDebugEnabled)
            {
                LogWrapper.LogDebug(logger, sectionName, message, new object[] { parameter });
            }
        }

        /// <summary>
        /// Here the message is the format string, so LogDebug("Loaded {0} items", 3) logs "Loaded 3
        /// items".
        /// </summary>
        public void LogDebug(string message, params object[] parameters)
        {
            if (logger.IsDebugEnabled)
            {
                LogWrapper.LogDebug(logger, sectionName, message, parameters);
            }
        }
        #endregion

        #region Log Information methods
        /// <summary>
        /// The Information, Warning, Error and Fatal groups repeat the Debug pattern, checking
        /// IsInfoEnabled, IsWarnEnabled, IsErrorEnabled and IsFatalEnabled respectively.
        /// </summary>
        public void LogInformation(ResourceManager resourceManager, string messageIdentifier)
        {
            if (logger.IsInfoEnabled)
            {
                LogWrapper.LogInformation(logger, sectionName, GetResourceString(resourceManager, messageIdentifier));
            }
        }

        public void LogInformation(ResourceManager resourceManager, string messageIdentifier, string parameter)
        {
            if (logger.IsInfoEnabled)
            {
                LogWrapper.LogInformation(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), new object[] { parameter });
            }
        }

        public void LogInformation(ResourceManager resourceManager, string messageIdentifier, params object[] parameters)
        {
            if (logger.IsInfoEnabled)
            {
                LogWrapper.LogInformation(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), parameters);
            }
        }

        public void LogInformation(string message)
        {
            if (logger.IsInfoEnabled)
            {
                LogWrapper.LogInformation(logger, sectionName, message);
            }
        }

        public void LogInformation(string message, string parameter)
        {
            if (logger.IsInfoEnabled)
            {
                LogWrapper.LogInformation(logger, sectionName, message, new object[] { parameter });
            }
        }

        public void LogInformation(string message, params object[] parameters)
        {
            if (logger.IsInfoEnabled)
            {
                LogWrapper.LogInformation(logger, sectionName, message, parameters);
            }
        }
#endregion

        #region Log Warning methods

        public void LogWarning(ResourceManager resourceManager, string messageIdentifier)
        {
            if (logger.IsWarnEnabled)
            {
                LogWrapper.LogWarning(logger, sectionName, GetResourceString(resourceManager, messageIdentifier));
            }
        }

        public void LogWarning(ResourceManager resourceManager, string messageIdentifier, string parameter)
        {
            if (logger.IsWarnEnabled)
            {
                LogWrapper.LogWarning(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), new object[] { parameter });
            }
        }

        public void LogWarning(ResourceManager resourceManager, string messageIdentifier, params object[] parameters)
        {
            if (logger.IsWarnEnabled)
            {
                LogWrapper.LogWarning(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), parameters);
            }
        }

        public void LogWarning(string message)
        {
            if (logger.IsWarnEnabled)
            {
                LogWrapper.LogWarning(logger, sectionName, message);
            }
        }

        public void LogWarning(string message, string parameter)
        {
            if (logger.IsWarnEnabled)
            {
                LogWrapper.LogWarning(logger, sectionName, message, new object[] { parameter });
            }
        }

        public void LogWarning(string message, params object[] parameters)
        {
            if (logger.IsWarnEnabled)
            {
                LogWrapper.LogWarning(logger, sectionName, message, parameters);
            }
        }
        #endregion
        #region Log Error methods

        public void LogError(ResourceManager resourceManager, string messageIdentifier)
        {
            if (logger.IsErrorEnabled)
            {
                LogWrapper.LogError(logger, sectionName, GetResourceString(resourceManager, messageIdentifier));
            }
        }

        public void LogError(ResourceManager resourceManager, string messageIdentifier, string parameter)
        {
            if (logger.IsErrorEnabled)
            {
                LogWrapper.LogError(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), new object[] { parameter });
            }
        }

        public void LogError(ResourceManager resourceManager, string messageIdentifier, params object[] parameters)
        {
            if (logger.IsErrorEnabled)
            {
                LogWrapper.LogError(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), parameters);
            }
        }

        public void LogError(string message)
        {
            if (logger.IsErrorEnabled)
            {
                LogWrapper.LogError(logger, sectionName, message);
            }
        }

        public void LogError(string message, string parameter)
        {
            if (logger.IsErrorEnabled)
            {
                LogWrapper.LogError(logger, sectionName, message, new object[] { parameter });
            }
        }

        public void LogError(string message, params object[] parameters)
        {
            if (logger.IsErrorEnabled)
            {
                LogWrapper.LogError(logger, sectionName, message, parameters);
            }
        }

        #endregion
        #region Log Fatal Error methods

        public void LogFatalError(ResourceManager resourceManager, string messageIdentifier)
        {
            if (logger.IsFatalEnabled)
            {
                LogWrapper.LogFatalError(logger, sectionName, GetResourceString(resourceManager, messageIdentifier));
            }
        }

        public void LogFatalError(ResourceManager resourceManager, string messageIdentifier, string parameter)
        {
            if (logger.IsFatalEnabled)
            {
                LogWrapper.LogFatalError(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), new object[] { parameter });
            }
        }

        public void LogFatalError(ResourceManager resourceManager, string messageIdentifier, params object[] parameters)
        {
            if (logger.IsFatalEnabled)
            {
                LogWrapper.LogFatalError(logger, sectionName, GetResourceString(resourceManager, messageIdentifier), parameters);
            }
        }

        public void LogFatalError(string message)
        {
            if (logger.IsFatalEnabled)
            {
                LogWrapper.LogFatalError(logger, sectionName, message);
            }
        }

        public void LogFatalError(string message, string parameter)
        {
            if (logger.IsFatalEnabled)
            {
                LogWrapper.LogFatalError(logger, sectionName, message, new object[]{parameter});
            }
        }

        public void LogFatalError(string message, params object[] parameters)
        {
            if (logger.IsFatalEnabled)
            {
                LogWrapper.LogFatalError(logger, sectionName, message, parameters);
            }
        }
        #endregion


        /// <summary>
        /// Gated on the Error level, because LogWrapper writes the message chain and the stack
        /// trace as Error lines. A null exception writes nothing.
        /// </summary>
        public void LogException(Exception exception)
        {
            if (logger.IsErrorEnabled)
            {
                LogWrapper.LogException(logger, sectionName, exception);
            }
        }

        /// <summary>
        /// Passes straight to the underlying logger, with no level check.
        /// </summary>
        public void Flush()
        {
            logger.Flush();
        }
#region Private Methods

        /// <summary>
        /// Falls back to the identifier itself when the manager is null (logged as a warning) or
        /// when GetString throws (logged as an error). For example, a null manager with "Msg_Id"
        /// logs the message text "Msg_Id". A key that GetString cannot find returns null, which
        /// LogWrapper replaces with its default text.
        /// </summary>
        private static string GetResourceString(ResourceManager resourceManager, string messageIdentifier)
        {
            string resourceString;
            if (resourceManager == null)
            {
                failureLogger.Warn(string.Format(AlviRel.Properties.LoggingResources.LogWrapper_GetResourceStringResourceManagerIsNull, messageIdentifier));
                resourceString = messageIdentifier;
            }
            else
            {
                try
                {
                    resourceString = resourceManager.GetString(messageIdentifier);
                }
                catch (Exception exception)
                {
                    failureLogger.Error(exception.Message);
                    resourceString = messageIdentifier;
                }
            }

            return resourceString;
        }

#endregion

        /// <summary>
        /// A single static instance shared by all Logger objects and subclasses, used only by
        /// GetResourceString to report lookup problems. Its field initializer runs before the field
        /// is first read.
        /// </summary>
        [NonSerialized]
        protected static readonly LazyLogger failureLogger = new LazyLogger("AlviRel.Infrastructure.Logging");
    }
}
