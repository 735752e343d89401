/*
 * Static helpers that shorten or take apart URI strings. applyNamingScheme reads "uri-length" and
 * "segment-length" from a property map and returns the full URI, its first or last N segments, or
 * the segments listed by number; getSegments handles the numbered case. getSegment returns one
 * delimited segment. parseHostnameFromUri returns the part after the scheme and host, or the input
 * unchanged. The helpers share only the scan limit.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.util
{
    public sealed class UriOperations
    {
        /// <summary>
        /// Only the first 20 characters are searched for a scheme separator, so a longer scheme
        /// leaves the URI unchanged.
        /// </summary>
        private static int CHAR_PARSING_LIMIT = 20;
        public static string applyNamingScheme(string uri, ADMap<string, string> properties)
        {
            if (uri == null)
            {
                return uri;
            }
            string uriLength = properties.get("uri-length");
            // An empty or FULL scheme returns the URI untouched.
            if (StringOperations.isEmpty(uriLength) || uriLength.Equals(URISegmentSchemeHelper.getName(URISegmentScheme.FULL)))
            {
                return uri;
            }
            // Without a segment-length value, every scheme falls through to the unchanged URI.
            string segmentLength = properties.get("segment-length");
            if (StringOperations.isNotEmpty(segmentLength))
            {
                if (uriLength.Equals(URISegmentSchemeHelper.getName(URISegmentScheme.FIRST_N_SEGMENTS)))
                {
                    // A count that parses to 0 or less also leaves the URI unchanged.
                    int firstNSegmentLength = StringOperations.safeParseInteger(segmentLength, 0);
                    if (firstNSegmentLength > 0)
                    {
                        return StringOperations.getFirstNSegmentName(uri, firstNSegmentLength);
                    }
                }
                else if (uriLength.Equals(URISegmentSchemeHelper.getName(URISegmentScheme.LAST_N_SEGMENTS)))
                {
                    int lastNSegmentLength = StringOperations.safeParseInteger(segmentLength, 0);
                    if (lastNSegmentLength > 0)
                    {
                        return StringOperations.getLastNSegmentName(uri, lastNSegmentLength);
                    }
                }
                else if (uriLength.Equals(URISegmentSchemeHelper.getName(URISegmentScheme.SEGMENT_NUMBERS)))
                {
                    // Can return null when none of the listed segments exist.
                    return getSegments(uri, segmentLength, "/");
                }
            }
            return uri;
        }

        /// <summary>
        /// Segments are numbered from 1, starting with the text after the first "/"; "/a/b/c" with
        /// "2,1" is sorted to [1,2] and gives "a/b". Entries are parsed from comma-separated text
        /// with fallback 0, zeros are skipped, pieces come out in ascending order, repeats are
        /// emitted once, and an empty result comes back as null.
        /// </summary>
        public static string getSegments(string uri, string suffixKey, string delimiter)
        {
            StringBuilder builder = new StringBuilder();
            string[] arr = StringRegexOperations.Split(suffixKey, ",");
            if (arr != null && arr.Length != 0)
            {
                int[] segArr = new int[arr.Length];
                for (int k = 0; k < arr.Length; k++)
                {
                    segArr[k] = StringOperations.safeParseInteger(arr[k], 0);
                }
                ArrayUtilsHelper.sort(segArr);
                int counter = 0;
                // Segments are always split on '/'; the delimiter parameter is only the joiner
                // placed between pieces.
                char nextSeg = '/';
                char[] uriChars = uri.ToCharArray();
                int currentSegment = 0;
                int startingIndex = -1;
                bool inSegment = false;
                int endingIndex = -1;
                while (counter < segArr.Length && segArr[counter] == 0)
                {
                    counter++;
                }
                // currentSegment counts the slashes seen so far, and endingIndex holds the
                // position of the last slash, which marks where the segment being entered starts.
                for (int i = 0; i < uriChars.Length && counter < segArr.Length; i++)
                {
                    if (uriChars[i] == nextSeg)
                    {
                        currentSegment++;
                        endingIndex = i;
                    }
                    if (!inSegment && currentSegment == segArr[counter])
                    {
                        startingIndex = endingIndex;
                        inSegment = true;
                    }
                    // A segment ends at the next slash or at the last character. With "/a/b" and
                    // [2], the final 'b' closes segment 2 at i+1 = 4, giving "b".
                    if (inSegment && (currentSegment == segArr[counter] + 1 || (i == uriChars.Length - 1 && currentSegment == segArr[counter])))
                    {
                        int _uriLength = (i == (uriChars.Length - 1)) ? i + 1 : endingIndex;
                        int start = (startingIndex + 1);
                        int end = _uriLength;
                        // Empty segments, such as the one between "//", fail end > start and are
                        // left out.
                        if (start >= 0 && start < uriChars.Length && end >= 0 && end <= uriChars.Length && end > start)
                        {
                            if (delimiter != null && builder.Length > 0)
                            {
                                builder.Append(delimiter);
                            }
                            builder.Append(uri.Substring(start, end - start));
                        }
                        inSegment = false;
                        startingIndex = -1;
                        counter++;
                        // Checked here because the slash that closed one wanted segment also opens
                        // the next, as when 1 is followed by 2.
                        if (counter < segArr.Length && currentSegment == segArr[counter])
                        {
                            startingIndex = endingIndex;
                            inSegment = true;
                        }
                    }
                }
            }
            if (builder.Length == 0)
            {
                return null;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Takes the text after the delimiter occurrence found by nthIndexOf, up to the next
        /// delimiter or to the end of the string; an empty segment gives null.
        /// </summary>
        public static string getSegment(string uri, int segmentNumber, char delimiter)
        {
            char[] uriChars = uri.ToCharArray();
            int startingIndex = StringOperations.nthIndexOf(uriChars, delimiter, 0, segmentNumber) + 1;
            if (startingIndex >= 0)
            {
                int endingIndex = StringOperations.nthIndexOf(uriChars, delimiter, startingIndex, 1);
                if ((endingIndex > -1) && (endingIndex > startingIndex))
                {
                    return uri.Substring(startingIndex, endingIndex - startingIndex);
                }
                else if (endingIndex == -1)
                {
                    return uri.Substring(startingIndex);
                }
            }
            return null;
        }

        public static string parseHostnameFromUri(string uri)
        {
            for (int i = 0; i < CHAR_PARSING_LIMIT && i < uri.Length; i++)
            {
                if (uri[i] == ':')
                {
                    if (i + 2 < uri.Length && uri[i + 1] == '/' && uri[i + 2] == '/')
                    {
                        int nextSlashIndex = uri.IndexOf("/", i + 3);
                        if (nextSlashIndex == -1)
                        {
                            return "";
                        }
                        return uri.Substring(nextSlashIndex, uri.Length - nextSlashIndex);
                    }
                    // A ':' without "//" after it, or a '/' before any ':', means there is no
                    // scheme, so the URI is returned as is.
                    return uri;
                }
                else if (uri[i] == '/')
                {
                    return uri;
                }
            }
            return uri;
        }
    }
}
