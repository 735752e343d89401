/*
 * Holds a long with pre- and post-increment and decrement operations. Each one is a separate read
 * and write of a field that is neither volatile nor locked.
 */
namespace com.alvirel.ee.util.csspecific.atomic {

    using com.alvirel.ee.util.spi;

    public class AgentVolatileLongImpl: IAgentVolatileLong {
        /// <summary>
        /// Same value as long.MinValue.
        /// </summary>
        public const long MIN_VALUE = -9223372036854775808L;
        private long value;

        public AgentVolatileLongImpl(long value) {
            this.value = value;
        }

        public AgentVolatileLongImpl() {
            this.value = 0;
        }

        public long get() {
            return this.value;
        }

        public void set(long newValue) {
            this.value = newValue;
        }

        /// <summary>
        /// Post forms return the old value and pre forms return the new one: from 5, postIncrement
        /// returns 5 and preIncrement returns 6, and each leaves 6 stored.
        /// </summary>
        public long postIncrement() {
            var result = this.value;
            this.value = result + (1L);
            return result;
        }

        public long preIncrement() {
            var result = this.value + (1L);
            this.value = result;
            return result;
        }

        public long postDecrement() {
            var result = this.value;
            this.value = result - (1L);
            return result;
        }

        public long preDecrement() {
            var result = this.value - (1L);
            this.value = result;
            return result;
        }

        public override string ToString() {
            return value.ToString();
        }
    }







}
