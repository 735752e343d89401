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
            // A compare-exchange that never changes the value serves as an atomic read.
            return Interlocked.CompareExchange(ref value, 0.0, 0.0);
        }
    }
}
