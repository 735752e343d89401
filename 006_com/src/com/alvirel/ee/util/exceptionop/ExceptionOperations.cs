/*
 * Writes exception stack traces to the logger, a PrintWriter or a StringBuilder. It also renders
 * exceptions as text. The safe variants catch failures from Message or ToString and fall back to a
 * simpler form, so the rendering code never propagates an exception from these members.
 */
using AlviRel.Log;
using AlviRel.Utils.Logger;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.reflect;
using System;
using System.Text;

namespace com.alvirel.ee.util.exceptionop {

    static class ExceptionOperations {
        private static readonly LazyLogger Log = new LazyLogger(DotNetLogContext.ROOT + "ExceptionOperations");

        public static void printStackTrace(System.Exception e) {
            Log.Trace($"{e.StackTrace}");
        }

        public static void printStackTrace(System.Exception t, PrintWriter traceWriter) {
            traceWriter.println(t.StackTrace);
        }

        public static void printStackTrace(System.Exception t, StringBuilder builder) {
            builder.AppendLine(t.StackTrace);
        }

        public static string? getMessage(System.Exception e) {
            return e.Message;
        }

        /// <summary>
        /// If reading Message throws, logs that at debug level and returns safeToString instead.
        /// </summary>
        private static string safeGetMessage(System.Exception exception) {
            try {
                return exception.Message;
            } catch(System.Exception toStr) {
                Log.Debug($"Failed to get Exception.Message due to exception {safeToString(toStr)}");
                return safeToString(exception);
            }
        }

        /// <summary>
        /// Appends the form "TypeName: message", with the type name taken from
        /// ReflectionUtilityCommon.getName.
        /// </summary>
        public static void appendJavaToString(StringBuilder sb, System.Exception cause) {
            sb.Append(ReflectionUtilityCommon.getName(cause.GetType())).Append(": ").Append(safeGetMessage(cause));
        }

        /// <summary>
        /// If ToString throws, falls back to the full type name.
        /// </summary>
        public static string safeToString(System.Exception t) {
            try {
                return t.ToString();
            } catch(System.Exception toStr) {
                Log.Debug($"Failed to get ToString due to {toStr.StackTrace}");
                return t.GetType().FullName;
            }
        }
    }

}
