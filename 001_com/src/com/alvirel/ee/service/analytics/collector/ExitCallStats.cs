/*
 * Sums exit call response times into two running totals, one for HTTP and one for JMS. reset
 * zeroes both, so ExitCallSpy.collectStats can reuse one instance.
 */
namespace com.alvirel.ee.service.analytics.collector {
    public class ExitCallStats {

        internal const string TYPE_HTTP = "HTTP";
        internal const string TYPE_JMS = "JMS";

        long aggregateHttpTimeMillis;
        long aggregateJmsTimeMillis;

        /// <summary>
        /// The match is exact and case-sensitive; null or any other type is ignored.
        /// </summary>
        public virtual void accumulate(string type, long milliseconds) {
            if (type != null) {
                if (type.Equals(TYPE_HTTP)) {
                    this.aggregateHttpTimeMillis += milliseconds;
                }
                else if (type.Equals(TYPE_JMS)) {
                    this.aggregateJmsTimeMillis += milliseconds;
                }
            }
        }

        public virtual void reset() {
            this.aggregateHttpTimeMillis = 0;
            this.aggregateJmsTimeMillis = 0;
        }

        public virtual long getAggregateHttpTimeMilliseconds() {
            return this.aggregateHttpTimeMillis;
        }

        public virtual long getAggregateJmsTimeMilliseconds() {
            return this.aggregateJmsTimeMillis;
        }
    }
}
