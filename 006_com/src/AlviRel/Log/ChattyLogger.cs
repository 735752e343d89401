/*
 * Logger wrapper that keeps debug messages visible when the inner logger has debug off. It reports
 * debug as always enabled and sends each Debug call to the inner Debug when that is on, otherwise
 * to the inner Info. All other levels pass through the base class unchanged.
 */
using System;
using System.Runtime.CompilerServices;

namespace AlviRel.Log
{
    internal class ChattyLogger : AWrappedLogger
    {
        public ChattyLogger(ILogger logger)
            : base(logger)
        {
        }

        /// <summary>
        /// Always true, so callers that check IsDebugEnabled before logging still reach the Debug
        /// overrides below.
        /// </summary>
        public override bool IsDebugEnabled
        {
            get { return true; }
        }

        public override void Debug(string message)
        {
            // Checks the inner logger's flag, not this class's override, which is always true.
            if (WrappedLogger.IsDebugEnabled) {
                WrappedLogger.Debug(message);
            }
            else {
                WrappedLogger.Info(message);
            }
        }

        public override void Debug(ILogger.DebugLogInterpolatedStringHandler message)
        {
            if (WrappedLogger.IsDebugEnabled) {
                WrappedLogger.Debug(message);
            }
            else {
                // The inner logger gets a plain string here, so the debug handler's text is taken
                // with ToString before going to Info.
                WrappedLogger.Info(message.ToString());
            }
        }

        public override void Debug(Exception ex, string message)
        {
            if (WrappedLogger.IsDebugEnabled) {
                WrappedLogger.Debug(ex, message);
            }
            else {
                WrappedLogger.Info(ex, message);
            }
        }

        public override void Debug(Exception ex, ILogger.DebugLogInterpolatedStringHandler message)
        {
            if (WrappedLogger.IsDebugEnabled) {
                WrappedLogger.Debug(ex, message);
            }
            else {
                WrappedLogger.Info(ex, message.ToString());
            }
        }
    }
}
