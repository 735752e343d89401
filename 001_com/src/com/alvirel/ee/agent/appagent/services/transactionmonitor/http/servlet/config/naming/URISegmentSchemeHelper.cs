/*
 * Maps URI segment schemes to and from the names used in configuration, such as first-n-segments.
 * getEnumValue returns FULL for any name it does not know, including null. getName throws for a
 * null scheme, because it unwraps Value.
 */
using com.alvirel.ee.util.csspecific.collections;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
    
    public class URISegmentSchemeHelper
    {
        /// <summary>
        /// Both directions read this one map, filled by the static constructor; URINamingScheme
        /// compares uri-length values against names obtained here.
        /// </summary>
        private static readonly ADMap<URISegmentScheme, Fields> fields = new ADHashMap<URISegmentScheme, Fields>();

        static URISegmentSchemeHelper()
        {
            fields.put(URISegmentScheme.FULL, new Fields("full"));
            fields.put(URISegmentScheme.LAST_N_SEGMENTS, new Fields("last-n-segments"));
            fields.put(URISegmentScheme.FIRST_N_SEGMENTS, new Fields("first-n-segments"));
            fields.put(URISegmentScheme.SEGMENT_NUMBERS, new Fields("segment-numbers"));

        }

        public static URISegmentScheme? getEnumValue(string input)
        {
            foreach (URISegmentScheme scheme in fields.Keys)
            {
                if (fields.get(scheme).name.Equals(input))
                {
                    return scheme;
                }
            }
            return URISegmentScheme.FULL;
        }

        public static string getName(URISegmentScheme? scheme)
        {
            return fields.get(scheme.Value).name;
        }
        internal class Fields
        {
            internal string name;

            internal Fields(string name)
            {
                this.name = name;
            }
        }
    }
}
