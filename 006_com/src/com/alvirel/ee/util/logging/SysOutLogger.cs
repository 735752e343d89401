/*
 * Writes log lines to a PrintStream in the form "[LEVEL]: category - message". Every level method
 * and Log overload passes a level label to one of two print helpers; the exception variants add
 * the exception text and its stack trace. Every level reports as enabled except Off. The
 * one-argument constructor writes to a NullOutputStream, so its output is discarded unless a real
 * stream is given.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using System;

namespace com.alvirel.ee.util.logging {


    internal class SysOutLogger : AlviRel.Log.ILogger {
        private string category;

        private PrintStream printStream;

        /// <summary>
        /// Output from this constructor is discarded because the stream writes nowhere.
        /// </summary>
        public SysOutLogger(string category) : 
                this(category, new PrintStream(new com.alvirel.ee.util.io.NullOutputStream())) {
        }

        /// <summary>
        /// A logger implementation that uses System Out, rather than breaking encapsulation
        /// by creating log files.
        /// </summary>
        /// <param name="category"> a human readable context for the logging output </param>
        /// <param name="printStream"> the print stream to write to, can be used to specify the system
        ///                    out stream, or assert/diagnostics from the base class libraries. </param>
        public SysOutLogger(string category, PrintStream printStream) {
            this.category = category;
            this.printStream = printStream;
        }

        /// <summary>
        /// The category given at construction, also printed in every line.
        /// </summary>
        public string Name => category;

        public virtual void Trace(string message) {
            print("TRACE", message);
        }

        /// <summary>
        /// The interpolated overloads turn the handler into a string with ToString before printing.
        /// </summary>
        public virtual void Trace(AlviRel.Log.ILogger.TraceLogInterpolatedStringHandler message) {
            print("TRACE", message.ToString());
        }

        public virtual void Trace(System.Exception ex,string message) {
            print("TRACE", message, ex);
        }

        public virtual void Trace(System.Exception ex, AlviRel.Log.ILogger.TraceLogInterpolatedStringHandler message) {
            print("TRACE", message.ToString(), ex);
        }

        public virtual void Debug(string message) {
            print("DEBUG", message);
        }

        public virtual void Debug(AlviRel.Log.ILogger.DebugLogInterpolatedStringHandler message) {
            print("DEBUG", message.ToString());
        }

        public virtual void Debug(System.Exception ex, string message) {
            print("DEBUG", message, ex);
        }

        public virtual void Debug(System.Exception ex, AlviRel.Log.ILogger.DebugLogInterpolatedStringHandler message) {
            print("DEBUG", message.ToString(), ex);
        }

        public virtual void Info(string message) {
            print("INFO", message);
        }

        public virtual void Info(AlviRel.Log.ILogger.InfoLogInterpolatedStringHandler message) {
            print("INFO", message.ToString());
        }

        public virtual void Info(System.Exception ex, string message) {
            print("INFO", message, ex);
        }

        public virtual void Info(System.Exception ex, AlviRel.Log.ILogger.InfoLogInterpolatedStringHandler message) {
            print("INFO", message.ToString(), ex);
        }

        public virtual void Warn(string message) {
            print("WARN", message);
        }

        public virtual void Warn(AlviRel.Log.ILogger.WarnLogInterpolatedStringHandler message) {
            print("WARN", message.ToString());
        }

        public virtual void Warn(System.Exception ex, string message) {
            print("WARN", message, ex);
        }

        public virtual void Warn(System.Exception ex, AlviRel.Log.ILogger.WarnLogInterpolatedStringHandler message) {
            print("WARN", message.ToString(), ex);
        }

        public virtual void Error(string message) {
            print("ERROR", message);
        }

        public virtual void Error(AlviRel.Log.ILogger.ErrorLogInterpolatedStringHandler message) {
            print("ERROR", message.ToString());
        }

        public virtual void Error(System.Exception ex, string message) {
            print("ERROR", message, ex);
        }

        public virtual void Error(System.Exception ex, AlviRel.Log.ILogger.ErrorLogInterpolatedStringHandler message) {
            print("ERROR", message.ToString(), ex);
        }

        public virtual void Fatal(string message) {
            print("FATAL", message);
        }

        public virtual void Fatal(AlviRel.Log.ILogger.FatalLogInterpolatedStringHandler message) {
            print("FATAL", message.ToString());
        }

        public virtual void Fatal(System.Exception ex, string message) {
            print("FATAL", message, ex);
        }

        public virtual void Fatal(System.Exception ex, AlviRel.Log.ILogger.FatalLogInterpolatedStringHandler message) {
            print("FATAL", message.ToString(), ex);
        }

        /// <summary>
        /// Maps each known level to its upper-case label; any other value falls back to the enum's
        /// own name, such as "Off".
        /// </summary>
        public virtual void Log(LogLevel level, string message) {
            var context = level switch {
                LogLevel.Trace => "TRACE",
                LogLevel.Debug => "DEBUG",
                LogLevel.Info => "INFO",
                LogLevel.Warn => "WARN",
                LogLevel.Error => "ERROR",
                LogLevel.Fatal => "FATAL",
                _ => level.ToString(),
            };
            print(context, message);
        }

        /// <summary>
        /// Renders the handler to a string and reuses the string overload, so the label mapping
        /// lives in one place per signature.
        /// </summary>
        public virtual void Log(LogLevel level, AlviRel.Log.ILogger.LogInterpolatedStringHandler message) {
            Log(level, message.ToString());
        }

        /// <summary>
        /// Uses the same label mapping as Log(level, message), then prints the exception as well.
        /// </summary>
        public virtual void Log(LogLevel level, System.Exception ex, string message) {
            var context = level switch {
                LogLevel.Trace => "TRACE",
                LogLevel.Debug => "DEBUG",
                LogLevel.Info => "INFO",
                LogLevel.Warn => "WARN",
                LogLevel.Error => "ERROR",
                LogLevel.Fatal => "FATAL",
                _ => level.ToString(),
            };
            print(context, message, ex);
        }

        public virtual void Log(LogLevel level, System.Exception ex, AlviRel.Log.ILogger.LogInterpolatedStringHandler message) {
            Log(level, ex, message.ToString());
        }

        /// <summary>
        /// Nothing is buffered here, so there is nothing to flush.
        /// </summary>
        public virtual void Flush() {
            // Nothing to do basically
        }

        /// <summary>
        /// Every level except Off counts as enabled, which matches the level properties below, all
        /// of which are true.
        /// </summary>
        public virtual bool IsEnabled(LogLevel level) {
            return level != LogLevel.Off;
        }

        public virtual bool IsTraceEnabled => true;

        public virtual bool IsDebugEnabled => true;

        public virtual bool IsInfoEnabled => true;

        public virtual bool IsWarnEnabled => true;

        public virtual bool IsErrorEnabled => true;

        public virtual bool IsFatalEnabled => true;

        /// <summary>
        /// For example, context "INFO", category "net" and message "up" print "[INFO]: net - up".
        /// </summary>
        private void print(string context, string message) {
            printStream.println("[" + context + "]: " + category + " - " + message);
        }

        /// <summary>
        /// "Exception " follows the message with no separator and appears even when t is null; for
        /// example, message "x" with a null t prints "[WARN]: cat - xException ".
        /// </summary>
        private void print(string context, string message, System.Exception? t) {
            printStream.println("[" + context + "]: " + category + " - " + message + "Exception " + t?.ToString());
            if (t != null) {
                // print adds no line break after the stack trace, so the next line written may
                // start on the same line.
                printStream.print(t.StackTrace);
            }
        }

        /// <summary>
        /// The lower-case methods read the matching properties and so always return true.
        /// </summary>
        [Obsolete("Use IsDebugEnabled property instead")]
        public virtual bool isDebugEnabled() {
            return IsDebugEnabled;
        }

        [Obsolete("Use IsInfoEnabled property instead")]
        public virtual bool isInfoEnabled() {
            return IsInfoEnabled;
        }

        [Obsolete("Use IsTraceEnabled property instead")]
        public virtual bool isTraceEnabled() {
            return IsTraceEnabled;
        }
    }

}
