using System;
using System.Threading;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.atomic {

    internal class AgentAtomicDoubleImpl{

        private double value;

        public AgentAtomicDoubleImpl(double b) {
            value = b;
        }

        public void set(Double b) {
            // Interlocked is used because double writes need an explicit atomic exchange.
            Interlocked.Exchange(ref this.value , b);
        }

        public Double get() {
            // Exchanging the value with itself serves as an atomic read.
            return Interlocked.Exchange(ref value, value);
        }
    }
}
