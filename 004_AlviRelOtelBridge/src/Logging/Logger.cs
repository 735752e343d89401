/*
 * Routes log messages into the OpenTelemetry auto-instrumentation logger, found by type name and
 * bound through reflection. The static constructor runs Initialize once, copies the delegates and
 * the debug flag into static fields, and hooks process-exit and domain-unload handlers that close
 * the logger. If the type is absent or any step throws, the empty catch leaves every field at its
 * default, so each logging method does nothing and IsDebugEnabled is false. Logger instances carry
 * no state of their own and share these statics.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace AlviRel.OtelBridge.Logging
{
    /// <summary>
    /// Carries everything Initialize binds, so the static constructor can assign its readonly
    /// statics, which only it may write.
    /// </summary>
    internal struct LoggerInitResult
    {
        internal object Log;
        internal Action<string, bool> DebugAction;
        internal Action<string, bool> InfoAction;
        internal Action<string, bool> WarningAction;
        internal Action<string, bool> ErrorAction;
        internal Action<Exception, string, bool> ErrorWithExceptionAction;
        internal bool IsDebugEnabled;
        /// <summary>
        /// Null when no public static CloseLogger with two parameters and a leading string exists;
        /// then no exit handlers are registered.
        /// </summary>
        internal MethodInfo? CloseLoggerMethod;
    }

    internal class Logger
    {
        private const string LoggerSuffix = "AlviRel";

        /// <summary>
        /// A null delegate here means messages at that level are dropped.
        /// </summary>
        private readonly static bool IsDebugEnabledField;
        private readonly static object? Log;
        private readonly static Action<string, bool>? DebugAction;
        private readonly static Action<string, bool>? InfoAction;
        private readonly static Action<string, bool>? WarningAction;
        private readonly static Action<string, bool>? ErrorAction;
        private readonly static Action<Exception, string, bool>? ErrorWithExceptionAction;

        static Logger()
        {
            try
            {
                var oTelLoggingType = Type.GetType("OpenTelemetry.AutoInstrumentation.Logging.OtelLogging, OpenTelemetry.AutoInstrumentation");
                // A null type makes Initialize throw when it reads TypeHandle, and the catch below
                // absorbs that.
                var result = Initialize(oTelLoggingType!);
                Log = result.Log;
                DebugAction = result.DebugAction;
                InfoAction = result.InfoAction;
                WarningAction = result.WarningAction;
                ErrorAction = result.ErrorAction;
                ErrorWithExceptionAction = result.ErrorWithExceptionAction;
                IsDebugEnabledField = result.IsDebugEnabled;
                var closeMethod = result.CloseLoggerMethod;

                if (closeMethod != null)
                {
                    AppDomain.CurrentDomain.ProcessExit += (_, _) => CloseLogger(closeMethod);
                    AppDomain.CurrentDomain.DomainUnload += (_, _) => CloseLogger(closeMethod);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the logging type's static initializer first, then asks GetLogger for a logger named
        /// by LoggerSuffix. It binds delegates to that logger's Debug, Information, Warning and
        /// Error overloads taking (string, bool), plus Error(Exception, string, bool). A missing
        /// overload yields a null delegate; a missing GetLogger throws.
        /// </summary>
        internal static LoggerInitResult Initialize(Type oTelLoggingType)
        {
            RuntimeHelpers.RunClassConstructor(oTelLoggingType.TypeHandle);

            var getLoggerMethod =
                oTelLoggingType.GetMethod("GetLogger", new[] { typeof(string) })!;

            var methods =
                oTelLoggingType.GetMethods(BindingFlags.Static | BindingFlags.Public);

            MethodInfo? closeLoggerMethod = null;

            // Picks the overload with two parameters and a leading string, which matches the
            // (LoggerSuffix, Log) arguments CloseLogger passes at shutdown.
            foreach (var method in methods)
            {
                if (method.Name != "CloseLogger")
                    continue;

                var parameters = method.GetParameters();
                if (parameters.Length == 2 &&
                    parameters[0].ParameterType == typeof(string))
                {
                    closeLoggerMethod = method;
                    break;
                }
            }

            var log =
                getLoggerMethod.Invoke(null, new object[] { LoggerSuffix })!;

            var logType = log.GetType();

            var result = new LoggerInitResult
            {
                Log = log,
                DebugAction =
                    CreateDelegate<Action<string, bool>>(
                        log,
                        GetMethod(log, "Debug")),
                InfoAction =
                    CreateDelegate<Action<string, bool>>(
                        log,
                        GetMethod(log, "Information")),
                WarningAction =
                    CreateDelegate<Action<string, bool>>(
                        log,
                        GetMethod(log, "Warning")),
                ErrorAction =
                    CreateDelegate<Action<string, bool>>(
                        log,
                        GetMethod(log, "Error")),
                ErrorWithExceptionAction =
                    CreateDelegate<Action<Exception, string, bool>>(
                        log,
                        GetMethodWithException(log, "Error")),
                CloseLoggerMethod = closeLoggerMethod,
            };

            var logLevel =
                logType.Assembly.GetType("OpenTelemetry.AutoInstrumentation.Logging.LogLevel");

            if (logLevel != null)
            {
                // Takes the element at index 3 of Enum.GetValues, which orders values by their
                // underlying number; an enum with fewer than four values throws here.
                var debugLevel =
                    Enum.GetValues(logLevel).GetValue(3)!;

                // A missing IsEnabled method or a non-bool result leaves IsDebugEnabled false.
                var isDebugEnabled =
                    logType.GetMethod("IsEnabled")
                        ?.Invoke(log, new[] { debugLevel });

                result.IsDebugEnabled =
                    isDebugEnabled is bool b && b;
            }

            return result;
        }

        public bool IsDebugEnabled => IsDebugEnabledField;

        public void Debug(string message)
        {
            DebugAction?.Invoke(message, true);
        }

        public void Info(string message)
        {
            InfoAction?.Invoke(message, true);
        }

        public void Warning(string message)
        {
            WarningAction?.Invoke(message, true);
        }

        public void Error(string message)
        {
            ErrorAction?.Invoke(message, true);
        }

        public void Error(Exception ex, string message)
        {
            ErrorWithExceptionAction?.Invoke(ex, message, true);
        }

        /// <summary>
        /// Log is non-null here because the handlers are registered only after Initialize has
        /// returned and Log has been assigned.
        /// </summary>
        private static void CloseLogger(
            MethodInfo closeLoggerMethod)
        {
            closeLoggerMethod.Invoke(
                null,
                new object[] { LoggerSuffix, Log! });
        }

        /// <summary>
        /// Returns null instead of throwing when the target or method is missing, so an absent
        /// overload becomes no-op logging; a signature mismatch still throws from CreateDelegate.
        /// </summary>
        internal static TDelegate? CreateDelegate<TDelegate>(
            object? target,
            MethodInfo? method)
            where TDelegate : Delegate
        {
            if (target == null || method == null)
                return null;

            return (TDelegate?)method.CreateDelegate(
                typeof(TDelegate),
                target);
        }

        /// <summary>
        /// Matches the exact parameter types (string, bool).
        /// </summary>
        private static MethodInfo? GetMethod(
            object? logInstance,
            string method)
        {
            return logInstance?.GetType().GetMethod(
                method,
                new[] { typeof(string), typeof(bool) });
        }

        private static MethodInfo? GetMethodWithException(
            object? logInstance,
            string method)
        {
            return logInstance?.GetType().GetMethod(
                method,
                new[]
                {
                    typeof(Exception),
                    typeof(string),
                    typeof(bool)
                });
        }
    }
}
