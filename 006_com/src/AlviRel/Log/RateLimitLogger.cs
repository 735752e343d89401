/*
 * Wraps another ILogger and drops messages once too many arrive within a time window, forwarding
 * everything else unchanged. Each logging call asks RateLimited(level). For Trace and Debug the
 * limit applies only when the matching constructor flag is set; every other level goes through the
 * shared counter in RateLimited(). Below the threshold that counter is updated without a lock.
 * Past it, a lock decides whether the window has expired, in which case a new window starts, or
 * whether the call is dropped. The first drop after each reset writes one notice at Trace level to
 * the wrapped logger, and only when that logger has Trace enabled.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using AlviRel.Annotations;

namespace AlviRel.Log
{
    internal class RateLimitLogger : ILogger
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Start of the current window. It is set in the constructor and later moved only by a
        /// reset inside _lock.
        /// </summary>
        private DateTime _lastResetTime;
        /// <summary>
        /// Compared with a strict greater-than, so elapsed time exactly equal to this value does
        /// not yet start a new window.
        /// </summary>
        private readonly long _minimumIntervalInMSec;
        /// <summary>
        /// Holds 0 or 1. The first suppression notice after a reset sets it to 1, and the next
        /// reset clears it, so the notice is written once per reset.
        /// </summary>
        private volatile int _suppressionLogged;
        /// <summary>
        /// Counts calls since the last reset, dropped calls included. Trace and Debug calls that
        /// skip the limiter are not counted.
        /// </summary>
        private volatile int _numLogged;
        /// <summary>
        /// Number of calls that pass on the lock-free path before the lock is consulted.
        /// </summary>
        private readonly int _threshold;

        /// <summary>
        /// When false, Trace calls bypass the counter and never use up the budget; _limitDebug does
        /// the same for Debug.
        /// </summary>
        private readonly bool _limitTrace;
        private readonly bool _limitDebug;

        /// <summary>
        /// This overload leaves Trace and Debug unlimited.
        /// </summary>
        public RateLimitLogger(ILogger logger, int threshold, long minimumIntervalInMSec) : this(logger, threshold, minimumIntervalInMSec, false, false)
        {
        }

        /// <summary>
        /// Serializes the window check and reset, so only one thread at a time can start a new
        /// window.
        /// </summary>
        private readonly object _lock = new();

        public RateLimitLogger(ILogger logger, int threshold, long minimumIntervalInMSec, bool limitDebug, bool limitTrace)
        {
            _logger = logger;
            // GetCurrentTime is virtual and is called from here, so an override runs before a
            // derived constructor body and must not rely on state set in that body.
            _lastResetTime = GetCurrentTime();
            _minimumIntervalInMSec = minimumIntervalInMSec;
            _suppressionLogged = 0;
            _numLogged = 0;
            _threshold = threshold;
            _limitTrace = limitTrace;
            _limitDebug = limitDebug;
        }

        public string Name => _logger.Name;

        public bool IsTraceEnabled => _logger.IsTraceEnabled;

        public bool IsDebugEnabled => _logger.IsDebugEnabled;

        public bool IsInfoEnabled => _logger.IsInfoEnabled;

        public bool IsWarnEnabled => _logger.IsWarnEnabled;

        public bool IsErrorEnabled => _logger.IsErrorEnabled;

        public bool IsFatalEnabled => _logger.IsFatalEnabled;

        public void Debug([SimpleOperation] string message)
        {
            // Checks the inner logger's Debug level first, so disabled Debug calls leave the
            // counter untouched; the Trace methods do the same.
            if (_logger.IsDebugEnabled && !RateLimited(LogLevel.Debug))
            {
                _logger.Debug(message);
            }
        }

        /// <summary>
        /// The empty-name argument passes this logger to the handler's constructor.
        /// </summary>
        public void Debug([InterpolatedStringHandlerArgument("")] ILogger.DebugLogInterpolatedStringHandler message)
        {
            if (_logger.IsDebugEnabled && !RateLimited(LogLevel.Debug))
            {
                _logger.Debug(message);
            }
        }

        public void Debug(Exception ex, [SimpleOperation] string message)
        {
            if (_logger.IsDebugEnabled && !RateLimited(LogLevel.Debug))
            {
                _logger.Debug(ex, message);
            }
        }

        public void Debug(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.DebugLogInterpolatedStringHandler message)
        {
            if (_logger.IsDebugEnabled && !RateLimited(LogLevel.Debug))
            {
                _logger.Debug(ex, message);
            }
        }

        /// <summary>
        /// There is no level check before RateLimited here. Error, Fatal, Info, Warn and Log calls
        /// therefore count toward the threshold even when the inner logger has that level disabled.
        /// </summary>
        public void Error(string message)
        {
            if (!RateLimited(LogLevel.Error))
            {
                _logger.Error(message);
            }
        }

        public void Error([InterpolatedStringHandlerArgument("")] ILogger.ErrorLogInterpolatedStringHandler message)
        {
            if (!RateLimited(LogLevel.Error))
            {
                _logger.Error(message);
            }
        }

        public void Error(Exception ex, string message)
        {
            if (!RateLimited(LogLevel.Error))
            {
                _logger.Error(ex, message);
            }
        }

        public void Error(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.ErrorLogInterpolatedStringHandler message)
        {
            if (!RateLimited(LogLevel.Error))
            {
                _logger.Error(ex, message);
            }
        }

        public void Fatal(string message)
        {
            if (!RateLimited(LogLevel.Fatal))
            {
                _logger.Fatal(message);
            }
        }

        public void Fatal([InterpolatedStringHandlerArgument("")] ILogger.FatalLogInterpolatedStringHandler message)
        {
            if (!RateLimited(LogLevel.Fatal))
            {
                _logger.Fatal(message);
            }
        }

        public void Fatal(Exception ex, string message)
        {
            if (!RateLimited(LogLevel.Fatal))
            {
                _logger.Fatal(ex, message);
            }
        }

        public void Fatal(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.FatalLogInterpolatedStringHandler message)
        {
            if (!RateLimited(LogLevel.Fatal))
            {
                _logger.Fatal(ex, message);
            }
        }


        public void Flush()
        {
            _logger.Flush();
        }

        public void Info([SimpleOperation] string message)
        {
            if (!RateLimited(LogLevel.Info))
            {
                _logger.Info(message);
            }
        }

        public void Info([InterpolatedStringHandlerArgument("")] ILogger.InfoLogInterpolatedStringHandler message)
        {
            if (!RateLimited(LogLevel.Info))
            {
                _logger.Info(message);
            }
        }

        public void Info(Exception ex, [SimpleOperation] string message)
        {
            if (!RateLimited(LogLevel.Info))
            {
                _logger.Info(ex, message);
            }
        }

        public void Info(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.InfoLogInterpolatedStringHandler message)
        {
            if (!RateLimited(LogLevel.Info))
            {
                _logger.Info(ex, message);
            }
        }

        /// <summary>
        /// Not rate limited; it reports the inner logger's state only, so true does not mean the
        /// next call will be written.
        /// </summary>
        public bool IsEnabled(LogLevel level)
        {
            return _logger.IsEnabled(level);
        }

        /// <summary>
        /// Goes through RateLimited(level), so Trace and Debug sent here still follow the limit
        /// flags, but they skip the enabled-level check that the Trace and Debug methods make.
        /// </summary>
        public void Log(LogLevel level, [SimpleOperation] string message)
        {
            if (!RateLimited(level))
            {
                _logger.Log(level, message);
            }
        }

        /// <summary>
        /// "level" also passes the level parameter to the handler's constructor, alongside this
        /// logger.
        /// </summary>
        public void Log(LogLevel level, [InterpolatedStringHandlerArgument("", "level")] ILogger.LogInterpolatedStringHandler message)
        {
            if (!RateLimited(level))
            {
                _logger.Log(level, message);
            }
        }

        public void Log(LogLevel level, Exception ex, [SimpleOperation] string message)
        {
            if (!RateLimited(level))
            {
                _logger.Log(level, ex, message);
            }
        }

        public void Log(LogLevel level, Exception ex, [InterpolatedStringHandlerArgument("", "level")] ILogger.LogInterpolatedStringHandler message)
        {
            if (!RateLimited(level))
            {
                _logger.Log(level, ex, message);
            }
        }

        public void Trace([SimpleOperation] string message)
        {
            if (_logger.IsTraceEnabled && !RateLimited(LogLevel.Trace))
            {
                _logger.Trace(message);
            }
        }

        public void Trace([InterpolatedStringHandlerArgument("")] ILogger.TraceLogInterpolatedStringHandler message)
        {
            if (_logger.IsTraceEnabled && !RateLimited(LogLevel.Trace))
            {
                _logger.Trace(message);
            }
        }

        public void Trace(Exception ex, [SimpleOperation] string message)
        {
            if (_logger.IsTraceEnabled && !RateLimited(LogLevel.Trace))
            {
                _logger.Trace(ex, message);
            }
        }

        public void Trace(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.TraceLogInterpolatedStringHandler message)
        {
            if (_logger.IsTraceEnabled && !RateLimited(LogLevel.Trace))
            {
                _logger.Trace(ex, message);
            }
        }

        public void Warn(string message)
        {
            if (!RateLimited(LogLevel.Warn))
            {
                _logger.Warn(message);
            }
        }

        public void Warn([InterpolatedStringHandlerArgument("")] ILogger.WarnLogInterpolatedStringHandler message)
        {
            if (!RateLimited(LogLevel.Warn))
            {
                _logger.Warn(message);
            }
        }

        public void Warn(Exception ex, string message)
        {
            if (!RateLimited(LogLevel.Warn))
            {
                _logger.Warn(ex, message);
            }
        }

        public void Warn(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.WarnLogInterpolatedStringHandler message)
        {
            if (!RateLimited(LogLevel.Warn))
            {
                _logger.Warn(ex, message);
            }
        }

        /// <summary>
        /// Trace and Debug are counted only when their flag is set; with the flag off they return
        /// false without touching _numLogged. Every other level, including values outside the named
        /// ones, shares one counter.
        /// </summary>
        private bool RateLimited(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Trace:
                    return _limitTrace && RateLimited();
                case LogLevel.Debug:
                    return _limitDebug && RateLimited();
                default:
                    return RateLimited();
            }
        }

        /// <summary>
        /// Example with threshold 3 and an interval of 1000 ms. Calls one to three return false on
        /// the fast path. A fourth call within 1000 ms of the last reset sees 4 &gt; 3, takes the
        /// lock, finds the window still open and returns true. A call more than 1000 ms after the
        /// last reset sets the count to 1 and passes, leaving two more calls before limiting
        /// resumes. A window restarts only on a call that is over the threshold, so three calls an
        /// hour apart never take the lock.
        /// </summary>
        protected bool RateLimited()
        {
            // For the common path, we want to avoid having to take a lock
            // Check if we've already exceeded the threshold. If we haven't exceeded the threshold,
            // return fast (avoid taking the lock). Try to take a lock only if the threshold is
            // exceeded.
            if (Interlocked.Increment(ref _numLogged) <= _threshold)
            {
                return false;
            }

            // Without this lock, two threads over the limit could both see an expired window and
            // both reset it.
            lock (_lock)
            {
                var currentTime = GetCurrentTime();
                if ((currentTime - _lastResetTime).TotalMilliseconds > _minimumIntervalInMSec)
                {
                    // Setting the count to 1 counts this call as the first of the new window.
                    _lastResetTime = currentTime;
                    _numLogged = 1;
                    _suppressionLogged = 0;
                    return false;
                }
                if (Interlocked.Increment(ref _numLogged) < _threshold)
                {
                    return false;
                }
            }

            // The notice goes straight to the inner logger's Trace and bypasses this limiter.
            if (_logger.IsTraceEnabled)
            {
                // Exchange returns the previous value, so only the thread that changes 0 to 1
                // writes the notice.
                var exchange = Interlocked.Exchange(ref _suppressionLogged, 1);
                if (exchange == 0)
                {
                    // log once ratelimited which will result in some logging sufficient for diagnostic purposes but not
                    // resulting in too much resource usage.
                    var message = $"Rate limit logger for [{_logger.Name}] has been suppressed";
                    _logger.Trace(message);
                }

            }

            // rate limited
            return true;
        }

        /// <summary>
        /// Uses UTC so that local clock shifts such as daylight saving do not move window
        /// boundaries. A subclass can override this to supply its own clock.
        /// </summary>
        protected virtual DateTime GetCurrentTime()
        {
            return DateTime.UtcNow;
        }
    }
}
