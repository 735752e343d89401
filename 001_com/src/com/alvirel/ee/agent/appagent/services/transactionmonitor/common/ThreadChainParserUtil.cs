/*
 * Encodes and decodes a comma-separated chain of position:id pairs that ties exit call positions
 * to async addition ids. encodeThreadChain writes the existing map entries in the map's key order,
 * then appends one pair for the new position. parseThreadChain splits such a string back into a
 * map and keeps only the text after the last hyphen of each id.
 */
using System;
using System.Text;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

    public class ThreadChainParserUtil
    {

        /// <summary>
        /// For example, the map {1:a} with position 2 and id b gives "1:a,2:b". A null map and a
        /// null id give an empty string. When latestThreadAddId is null, the new position is not
        /// written at all.
        /// </summary>
        public static String encodeThreadChain(ADMap<int?, String> exitCallPosVsLatestAsyncAddId, int newExitCallPosition, String latestThreadAddId)
        {
            StringBuilder builder = new StringBuilder();
            if (exitCallPosVsLatestAsyncAddId != null)
            {
                foreach (int? pos in exitCallPosVsLatestAsyncAddId.Keys)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append((object)pos).Append(":");
                    String asyncAdditionId = exitCallPosVsLatestAsyncAddId.get(pos);
                    builder.Append(asyncAdditionId);
                }
            }

            if (latestThreadAddId != null)
            {
                if (builder.Length > 0)
                {
                    builder.Append(",");
                }
                builder.Append(newExitCallPosition).Append(":");
                builder.Append(latestThreadAddId);
            }

            return builder.ToString();
        }

        public static ADMap<int?, String> parseThreadChain(String headerAttribute)
        {
            // A null token list gives a null result, not an empty map.
            IList<String> tokens = parseHeader(headerAttribute);
            if (tokens is null)
            {
                return null;
            }
            ADMap<int?, string> map = new ADHashMap<int?, string>(tokens.Count);
            foreach (String header in tokens)
            {
                // The loop expects every token to have the form position:id with a numeric
                // position. For example, "3:x-y-z" maps 3 to "z", and a position that
                // Convert.ToInt32 cannot read throws.
                string[] headerTokens = StringRegexOperations.Split(header, ":");
                String positionStr = headerTokens[0];
                string[] threadIdTokens = StringRegexOperations.Split(headerTokens[1], "-");
                map.put((int?)Convert.ToInt32(positionStr), threadIdTokens[threadIdTokens.Length - 1]);
            }
            return map;
        }

        protected internal static IList<String> parseHeader(String header)
        {
            return StringOperations.parseCommaSeparatedString(header);
        }

    }
}
