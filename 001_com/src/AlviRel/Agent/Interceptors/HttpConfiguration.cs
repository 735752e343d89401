/*
 * Holds process-wide HTTP settings, namely a NoQuery flag and a list of substrings taken from a
 * node property. NodePropertyIgnores404Exception decides, from that list, whether a 404
 * WebException thrown in an exit call is ignored. ParseIgnore404ExceptionNodePropertyValue
 * replaces the list by splitting its input on semicolons. The check compares the current thread's
 * stack trace with each substring. If the check itself throws, the feature turns off for the rest
 * of the process.
 */
using AlviRel.Log;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;

namespace AlviRel.Agent.Interceptors
{
    public static class HttpConfiguration
    {
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.HttpConfiguration");

        public static bool NoQuery { get; set; } = false;

        // default null, replaced by dotnet config
        private static volatile string[] _ignore404Substrings;
        /// <summary>
        /// Set once the check fails, and no code here resets it, not even a new parse.
        /// </summary>
        private static bool _nodePropertyIgnore404Failed = false;

        public static void ParseIgnore404ExceptionNodePropertyValue(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // For example, "Foo.cs;;Bar" becomes ["Foo.cs", "Bar"], because empty entries are
                // dropped.
                _ignore404Substrings = value.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                // A null or empty value turns the check off, so every call returns false.
                _ignore404Substrings = null;
            }
        }

        public static bool NodePropertyIgnores404Exception(Exception thrownException)
        {
            // Reading the field once means a parse running at the same time cannot swap the array
            // during the loop.
            var ns = _ignore404Substrings; // safely read static field
            if (ns != null && !_nodePropertyIgnore404Failed)
            {
                try
                {
                    // Only a WebException whose response is an HttpWebResponse with status
                    // NotFound is considered, and everything else falls through to false.
                    if (thrownException is WebException webException && (webException.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                    {
                        // The trace is the current call stack at check time, not the exception's
                        // trace. Passing true adds file names and line numbers that the substrings
                        // can match.
                        var stackTrace = new StackTrace(true).ToString(); // Need filename information
                        foreach (var st in ns)
                        {
                            // The first substring found anywhere in the trace wins.
                            // IndexOf(string) is case-sensitive and uses the current culture.
                            if (stackTrace.IndexOf(st) != -1)
                            {
                                Log.Debug($"Ignore HTTP 404 node property matched substring {st}. The stack trace was: {stackTrace}");
                                return true;
                            }
                        }
                        Log.Debug($"Ignore HTTP 404 node property failed to match. The stack trace was: {stackTrace}");
                    }
                }
                catch (Exception e)
                {
                    Log.Warn(e, $"Failure ignoring 404 error in HTTP exit call. ignore-404-stacktrace value: {string.Join(";", ns)}.");
                    // This turns the check off permanently, so later calls return false without
                    // inspecting anything.
                    _nodePropertyIgnore404Failed = true;
                }
            }
            return false;
        }
    }
}
