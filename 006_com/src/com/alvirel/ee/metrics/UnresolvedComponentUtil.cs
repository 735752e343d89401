/*
 * Builds and parses the bracketed strings that stand for unresolved components: a host/port form
 * {[host][port]} and a backend-id form {[UNRESOLVED][id]}. convertHostInformation produces the
 * first form, and parseHost and parsePort read it back. Both return null on a format they don't
 * match or, after logging a warning, on an exception. generateBackendCallInfo builds the second
 * form from a string id and caches it in a shared static map. generateBackendId builds the same
 * form from a number without caching, and parseBackendCallID extracts the id again.
 */
using AlviRel.Common;
using AlviRel.Log;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using System;
using System.Text;

namespace com.alvirel.ee.metrics
{
    internal class UnresolvedComponentUtil
    {

        public const string COMPONENT_OPEN = "{";
        public const string COMPONENT_CLOSE = "}";
        public const string IP_PORT_OPEN = "[";
        public const string IP_PORT_CLOSE = "]";

        public const string UNKNOWN_IP = "Unresolved IP";
        public const string UNKNOWN_PORT = "Unresolved Port";

        public const string BACKEND_CALL_PREFIX = "{[UNRESOLVED][";
        public const string BACKEND_CALL_SUFFIX = "]}";

        /// <summary>
        /// Initial builder capacity for generateBackendCallInfo: 14 + 4 + 2 = 20 characters, enough
        /// for an id of up to four characters. A longer id just makes the StringBuilder grow.
        /// </summary>
        public static int backendCallInfoBuilderLength = BACKEND_CALL_PREFIX.Length + 4 + BACKEND_CALL_SUFFIX.Length;

        /**
         *
         * @param host host information
         * @param port port information
         * @return a string in the form {[{HOST}][{PORT}]}
         */
        public static string convertHostInformation(string host, string port)
        {
            // Neither argument is checked. A null host or port appends nothing, giving for example
            // "{[][p]}".
            StringBuilder builder = new StringBuilder(50);
            builder.Append(COMPONENT_OPEN);
            builder.Append(IP_PORT_OPEN).Append(host).Append(IP_PORT_CLOSE);
            builder.Append(IP_PORT_OPEN).Append(port).Append(IP_PORT_CLOSE);
            builder.Append(COMPONENT_CLOSE);

            return builder.ToString();
        }

        public static string generateUnknownHostInfo()
        {
            // Yields "{[Unresolved IP][Unresolved Port]}".
            return convertHostInformation(UNKNOWN_IP, UNKNOWN_PORT);
        }


        /// <summary>
        /// Cache from backend call id to its formatted string, shared by every caller. Entries are
        /// only added here, one for each distinct id passed to generateBackendCallInfo.
        /// </summary>
        public static readonly com.alvirel.ee.util.csspecific.collections.ADMap<String, String> backendCallIdMap = new CopyOnWriteMap<string, string>();

        public static string generateBackendCallInfo(string backendCallID)
        {
            string unresolvedBackendCallInfo = backendCallIdMap.get(backendCallID);
            // On a miss the string is built and stored. Two threads missing on the same id may
            // each build and store it, but the strings are equal.
            if (unresolvedBackendCallInfo == null)
            {
                StringBuilder builder = new StringBuilder(backendCallInfoBuilderLength);
                builder.Append(BACKEND_CALL_PREFIX).Append(backendCallID).Append(BACKEND_CALL_SUFFIX);
                unresolvedBackendCallInfo = builder.ToString();
                backendCallIdMap.put(backendCallID, unresolvedBackendCallInfo);
            }
            return unresolvedBackendCallInfo;
        }

        /// <summary>
        /// Same format as generateBackendCallInfo, built from a number and not cached; 42 gives
        /// "{[UNRESOLVED][42]}".
        /// </summary>
        public static string generateBackendId(long backendId)
        {
            StringBuilder unresolvedBackendCallInfoBuilder = new StringBuilder(BACKEND_CALL_PREFIX);
            unresolvedBackendCallInfoBuilder.Append(backendId).Append(BACKEND_CALL_SUFFIX);
            return unresolvedBackendCallInfoBuilder.ToString();
        }

        public static string parseBackendCallID(string toComponentLink)
        {
            // Skips the 14-character BACKEND_CALL_PREFIX and keeps everything up to the last "]}".
            // For "{[UNRESOLVED][2]}", LastIndexOf returns 15 and Substring(14, 1) yields "2". A
            // null input, a string shorter than the prefix, or one without the suffix throws, and
            // nothing here catches it.
            return toComponentLink.Substring(14, toComponentLink.LastIndexOf(BACKEND_CALL_SUFFIX) - 14);
        }

        /**
         *
         * @param unresolvedComponentString {[{HOST}][{PORT}]}
         * @param logger
         * @return {HOST}
         */
        public static string parseHost(string unresolvedComponentString, ILogger logger)
        {
            try
            {
                // Requires a '[' after the first character, as in "{[h][p]}" where it sits at
                // index 1; otherwise null is returned with no warning. A null input throws inside
                // the try and takes the logging path.
                if (unresolvedComponentString.IndexOf(IP_PORT_OPEN) > 0)
                {
                    IStringTokenizer tokenizer = StringOperations.createStringTokenizer(unresolvedComponentString, IP_PORT_OPEN);
                    tokenizer.nextToken();
                    string host = tokenizer.nextToken();
                    // Splitting "{[h][p]}" on '[' gives "{", "h]" and "p]}". The first token is
                    // skipped and the trailing ']' is cut from the second, leaving "h".
                    return host.Substring(0, host.Length - 1);
                }
            }
            catch (Exception ex)
            {
                logger.Warn(ex, $"Invalid Unresolved Component Format {unresolvedComponentString}");
            }
            return null;
        }

        /**
         *
         * @param unresolvedComponentString {[{HOST}][{PORT}]}
         * @param logger
         * @return {PORT}
         */
        public static string parsePort(string unresolvedComponentString, ILogger logger)
        {
            try
            {
                if (unresolvedComponentString.IndexOf(IP_PORT_OPEN) > 0)
                {
                    IStringTokenizer tokenizer = StringOperations.createStringTokenizer(unresolvedComponentString, IP_PORT_OPEN);
                    tokenizer.nextToken();
                    tokenizer.nextToken();
                    string port = tokenizer.nextToken();
                    // The third token "p]}" is cut at its last ']', leaving "p". A token without
                    // ']' makes LastIndexOf return -1, Substring throw, and the catch log a
                    // warning.
                    return port.Substring(0, port.LastIndexOf(IP_PORT_CLOSE));
                }
            }
            catch (Exception ex)
            {
                logger.Warn(ex, $"Invalid Unresolved Component Format {unresolvedComponentString}");
            }
            return null;
        }

        /// <summary>
        /// Demo entry point: builds a host/port string and prints it with its parsed host and port,
        /// then prints "---2" from a backend string.
        /// </summary>
        private static void Main(string[] args)
        {
            string unresolvedString = convertHostInformation("203.0.113.45", "700600");
            AgentOutput.WriteLine($"Unresolved String {unresolvedString}");
            AgentOutput.WriteLine(parseHost(unresolvedString, null) ?? "");
            AgentOutput.WriteLine(parsePort(unresolvedString, null) ?? "");
            AgentOutput.WriteLine($"---{parseBackendCallID("{[UNRESOLVED][2]}")}");
        }
    }
}
