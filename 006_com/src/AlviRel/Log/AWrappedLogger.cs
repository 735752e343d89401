/*
 * Base decorator for ILogger. It holds one inner logger given to the constructor and forwards
 * every member to it unchanged. A subclass overrides only the calls whose behaviour it changes and
 * inherits pass-through for the rest. Every level flag and logging overload is virtual except
 * Name. Subclasses reach the inner logger through WrappedLogger, so an override can test the inner
 * logger's real level instead of its own overridden one.
 */
using System.Runtime.CompilerServices;
using AlviRel.Annotations;
using AlviRel.Log;

namespace AlviRel.Log
{
    internal abstract class AWrappedLogger : ILogger
    {
        /// <summary>
        /// Set once by the constructor and never replaced. The constructor does not check it for
        /// null, so a null here throws on the first forwarded call.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Lets subclasses read the inner logger's real settings. Going through the wrapper's own
        /// virtual properties would return the overridden values instead.
        /// </summary>
        protected ILogger WrappedLogger
        {
            get { return _logger; }
        }

        /// <summary>
        /// Not virtual, so every wrapper reports the inner logger's name.
        /// </summary>
        public string Name
        {
            get { return _logger.Name; }
        }

        /// <summary>
        /// The level flags are virtual so a subclass can report a level as enabled even when the
        /// inner logger has it off. Callers that guard their calls with these flags then get the
        /// wrapper's answer.
        /// </summary>
        public virtual bool IsTraceEnabled
        {
            get { return _logger.IsTraceEnabled; }
        }

        public virtual bool IsDebugEnabled
        {
            get { return _logger.IsDebugEnabled; }
        }

        public virtual bool IsInfoEnabled
        {
            get { return _logger.IsInfoEnabled; }
        }

        public virtual bool IsWarnEnabled
        {
            get { return _logger.IsWarnEnabled; }
        }

        public virtual bool IsErrorEnabled
        {
            get { return _logger.IsErrorEnabled; }
        }

        public virtual bool IsFatalEnabled
        {
            get { return _logger.IsFatalEnabled; }
        }

        protected AWrappedLogger(ILogger logger)
        {
            _logger = logger;
        }

        public virtual void Debug([SimpleOperation] string message)
        {
            _logger.Debug(message);
        }

        /// <summary>
        /// InterpolatedStringHandlerArgument with an empty name makes the compiler pass this
        /// wrapper, not the inner logger, to the handler's constructor. The handler therefore sees
        /// the wrapper's overridden state, and the finished handler is passed on as it is.
        /// </summary>
        public virtual void Debug([InterpolatedStringHandlerArgument("")] ILogger.DebugLogInterpolatedStringHandler message)
        {
            _logger.Debug(message);
        }

        public virtual void Debug(System.Exception ex, [SimpleOperation] string message)
        {
            _logger.Debug(ex, message);
        }

        public virtual void Debug(System.Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.DebugLogInterpolatedStringHandler message)
        {
            _logger.Debug(ex, message);
        }

        public virtual void Error(string message)
        {
            _logger.Error(message);
        }

        public virtual void Error([InterpolatedStringHandlerArgument("")] ILogger.ErrorLogInterpolatedStringHandler message)
        {
            _logger.Error(message);
        }

        public virtual void Error(System.Exception ex, string message)
        {
            _logger.Error(ex, message);
        }

        public virtual void Error(System.Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.ErrorLogInterpolatedStringHandler message)
        {
            _logger.Error(ex, message);
        }

        public virtual void Fatal(string message)
        {
            _logger.Fatal(message);
        }

        public virtual void Fatal([InterpolatedStringHandlerArgument("")] ILogger.FatalLogInterpolatedStringHandler message)
        {
            _logger.Fatal(message);
        }

        public virtual void Fatal(System.Exception ex, string message)
        {
            _logger.Fatal(ex, message);
        }

        public virtual void Fatal(System.Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.FatalLogInterpolatedStringHandler message)
        {
            _logger.Fatal(ex, message);
        }

        /// <summary>
        /// Forwarded unchanged, since the wrapper keeps nothing of its own apart from the inner
        /// logger.
        /// </summary>
        public virtual void Flush()
        {
            _logger.Flush();
        }

        public virtual void Info([SimpleOperation] string message)
        {
            _logger.Info(message);
        }

        public virtual void Info([InterpolatedStringHandlerArgument("")] ILogger.InfoLogInterpolatedStringHandler message)
        {
            _logger.Info(message);
        }

        public virtual void Info(System.Exception ex, [SimpleOperation] string message)
        {
            _logger.Info(ex, message);
        }

        public virtual void Info(System.Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.InfoLogInterpolatedStringHandler message)
        {
            _logger.Info(ex, message);
        }

        /// <summary>
        /// Forwarded directly, so overriding a level property alone does not change this answer.
        /// For example, an override of IsDebugEnabled leaves IsEnabled(LogLevel.Debug) reporting
        /// the inner logger's value.
        /// </summary>
        public virtual bool IsEnabled(LogLevel level)
        {
            return _logger.IsEnabled(level);
        }

        public virtual void Log(LogLevel level, [SimpleOperation] string message)
        {
            _logger.Log(level, message);
        }

        /// <summary>
        /// Here the handler also receives the level argument through nameof(level), together with
        /// this wrapper. This tells it which level the message is for.
        /// </summary>
        public virtual void Log(LogLevel level, [InterpolatedStringHandlerArgument("", nameof(level))] ILogger.LogInterpolatedStringHandler message)
        {
            _logger.Log(level, message);
        }

        public virtual void Log(LogLevel level, System.Exception ex, [SimpleOperation] string message)
        {
            _logger.Log(level, ex, message);
        }

        public virtual void Log(LogLevel level, System.Exception ex, [InterpolatedStringHandlerArgument("", nameof(level))] ILogger.LogInterpolatedStringHandler message)
        {
            _logger.Log(level, ex, message);
        }

        public virtual void Trace([SimpleOperation] string message)
        {
            _logger.Trace(message);
        }

        public virtual void Trace([InterpolatedStringHandlerArgument("")] ILogger.TraceLogInterpolatedStringHandler message)
        {
            _logger.Trace(message);
        }

        public virtual void Trace(System.Exception ex, [SimpleOperation] string message)
        {
            _logger.Trace(ex, message);
        }

        public virtual void Trace(System.Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.TraceLogInterpolatedStringHandler message)
        {
            _logger.Trace(ex, message);
        }

        public virtual void Warn(string message)
        {
            _logger.Warn(message);
        }

        public virtual void Warn([InterpolatedStringHandlerArgument("")] ILogger.WarnLogInterpolatedStringHandler message)
        {
            _logger.Warn(message);
        }

        public virtual void Warn(System.Exception ex, string message)
        {
            _logger.Warn(ex, message);
        }

        public virtual void Warn(System.Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.WarnLogInterpolatedStringHandler message)
        {
            _logger.Warn(ex, message);
        }
    }
}
