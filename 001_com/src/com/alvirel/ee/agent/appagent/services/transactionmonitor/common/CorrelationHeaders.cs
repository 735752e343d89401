using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.correlation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
    /**
     * Class to hold currently supported Http correlation headers.  There
     * are two supported currently.  They are...
     *
     * <ol>
     *  <li> Ralbevelheader
     *  <li> Baggage headers (See W3C Proposal below)
     * </ol>
     *
     * Baggage Header Proposal:  https://github.com/w3c/distributed-tracing/blob/master/baggage.md#w3c-baggage-specification
     *
     */
    public class CorrelationHeaders {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.correlation.CorrelationHeaders");

        public static readonly CorrelationHeaders EMPTY = new CorrelationHeaders(null);

        private readonly String ralbevelHeader;

        private readonly W3cBaggage baggage;

        /// <summary>
        /// Baggage that fails to parse is logged at debug level and dropped, and the headers are
        /// built from the ralbevel header alone rather than failing the request.
        /// </summary>
        public static CorrelationHeaders create(String ralbevelHeader, String[] baggageHeaders) {
            W3cBaggage baggage = null;

            if (baggageHeaders != null && baggageHeaders.Length > 0) {
                try {
                    baggage = W3cBaggage.create(baggageHeaders);
                }
                catch (Exception e) {
                    logger.Debug(e, "Error in parsing W3C baggage");
                }
            }

            // The baggage constructor is used only when parsing produced an object, so that
            // constructor can call baggage.valueFor without a null check.
            if (baggage != null) {
                return new CorrelationHeaders(ralbevelHeader, baggage);
            }
            else {
                return new CorrelationHeaders(ralbevelHeader);
            }
        }

        public static CorrelationHeaders create(String ralbevelHeader) {
            return new CorrelationHeaders(ralbevelHeader);
        }

        private CorrelationHeaders(String ralbevelHeader) {
            this.ralbevelHeader = ralbevelHeader;
            this.baggage = null;
        }

        private CorrelationHeaders(String ralbevelHeader, W3cBaggage baggage) {

            //In the case the header not coming, try to get it from the baggage object (W3C).  if still
            // the object is not there, return null and let the system to create a new header
            if (ralbevelHeader == null) {
                // An explicit ralbevel header always wins; the baggage copy is read only when
                // the header itself was absent.
                var ralbevelHeaderFromBaggage = baggage.valueFor("ralbevelheader");
                if (ralbevelHeaderFromBaggage != null) {
                    // The suffix marks a header taken from baggage, for example "abc" becomes
                    // "abc*donotresolve=true"; if neither source has a value the header stays
                    // null.
                    ralbevelHeader = ralbevelHeaderFromBaggage + "*donotresolve=true";
                }
            }

            this.ralbevelHeader = ralbevelHeader;
            this.baggage = baggage;
        }

        public virtual String getRalbevelHeader() {
            return ralbevelHeader;
        }

        /**
         * Return the string representation of what's stored in this object
         */
        public override String ToString() {
            return "ralbevelHeader=" + ralbevelHeader;
        }

    }

}
