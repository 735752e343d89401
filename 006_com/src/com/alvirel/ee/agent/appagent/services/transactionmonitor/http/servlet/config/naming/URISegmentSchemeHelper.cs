/*
 * Translates between URISegmentScheme values and text labels using one static table that the
 * static constructor fills with four schemes, each label wrapped in an opcode.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
    public class URISegmentSchemeHelper 
    {

        internal class opcode
        {
            internal string opt;

            internal opcode(string a)
            {
                this.opt = a;
            }
        }

        private static readonly ns<URISegmentScheme, opcode> SEGMENT_SCHEME_MAP = new nv<URISegmentScheme, opcode>();


        static URISegmentSchemeHelper()
        {
            SEGMENT_SCHEME_MAP.t(URISegmentScheme.FULL, new opcode(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737607707, 2, 5)));
            SEGMENT_SCHEME_MAP.t(URISegmentScheme.LAST_N_SEGMENTS, new opcode(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737607686, 4, 4)));
            SEGMENT_SCHEME_MAP.t(URISegmentScheme.FIRST_N_SEGMENTS, new opcode(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608692, 4, 13)));
            SEGMENT_SCHEME_MAP.t(URISegmentScheme.SEGMENT_NUMBERS, new opcode(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(2, 3, 1859159219)));
        }

        /// <summary>
        /// Walks the table's schemes and returns the first one whose opcode label equals input,
        /// using case-sensitive string equality.
        /// </summary>
        public static URISegmentScheme? getEnumValue(string input)
        {
            foreach (URISegmentScheme scheme in SEGMENT_SCHEME_MAP.d)
            {
                if (SEGMENT_SCHEME_MAP.e(scheme).opt.Equals(input))
                {
                    return scheme;
                }
            }
            // Unmatched text falls back to FULL, so this method never returns null despite its
            // nullable return type.
            return URISegmentScheme.FULL;

        }

        public static string getName(URISegmentScheme? scheme)
        {
            // scheme.Value throws InvalidOperationException for a null scheme, so callers must
            // pass one of the four schemes.
            return SEGMENT_SCHEME_MAP.e(scheme.Value).opt;
        }
    }
}
