/*
 * Holds the current-minute thresholds for one transaction: numeric slow and very slow limits, with
 * a message and a display string for each. It also carries a moving average, a stall message, and
 * a transaction id with its caller chain. Values are read and written through paired get and set
 * methods. deepCopy produces a separate instance carrying the thresholds, messages, display
 * strings, moving average, id and caller chain. The moving average is kept inside a per-instance
 * holder object rather than in a plain float field.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.ta;
using com.alvirel.ee.agent.debug;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    public class BTCurrentMinuteThresholds : AgentDebugSerializable
    {
        /// <summary>
        /// Numeric thresholds; the ForDisplay strings below are stored independently, so changing a
        /// number here leaves its display text unchanged.
        /// </summary>
        internal int slowThreshold;
        internal int verySlowThreshold;
        internal string slowMessage;
        internal string verySlowMessage;
        internal string slowThresholdForDisplay;
        internal string verySlowThresholdForDisplay;
        /// <summary>
        /// Written only together with id, through setTransactionId.
        /// </summary>
        private IList<ComponentLink> callerChain;
        private long id;
        private String stallMessage;

        /// <summary>
        /// Builds a fresh instance and assigns each copied field across. The moving average is
        /// transferred as a float into the new object's own holder, which that object's field
        /// initializer created, so the two instances never share one holder.
        /// </summary>
        public virtual BTCurrentMinuteThresholds deepCopy()
        {
            BTCurrentMinuteThresholds btCurrentMinuteThresholds = new BTCurrentMinuteThresholds ();
            btCurrentMinuteThresholds.slowThreshold = this.slowThreshold;
            btCurrentMinuteThresholds.verySlowThreshold = this.verySlowThreshold;
            btCurrentMinuteThresholds.slowMessage = this.slowMessage;
            btCurrentMinuteThresholds.verySlowMessage = this.verySlowMessage;
            btCurrentMinuteThresholds.slowThresholdForDisplay = this.slowThresholdForDisplay;
            btCurrentMinuteThresholds.verySlowThresholdForDisplay = this.verySlowThresholdForDisplay;
            btCurrentMinuteThresholds.movingAverage.movingAverage = this.movingAverage.movingAverage;
            btCurrentMinuteThresholds.callerChain = this.callerChain;
            btCurrentMinuteThresholds.id = this.id;
            return btCurrentMinuteThresholds;
        }

        /// <summary>
        /// Concatenates four objects, so thresholds 500 and 2000 give "slowThreshold=500,
        /// verySlowThreshold=2000"; messages, display strings and the other fields are left out.
        /// </summary>
        public override String ToString ()
        {
            Object[] Object=new Object[4];
            Object [0] ="slowThreshold=";
            Object [1] =slowThreshold;
            Object [2] =", verySlowThreshold=";
            Object [3] =verySlowThreshold;
            return  String.Concat(Object);
        }

        public virtual int getSlowThreshold()
        {
            return slowThreshold;
        }

        public virtual void setSlowThreshold (int slowThreshold)
        {
            this.slowThreshold = slowThreshold;
        }

        public virtual int getVerySlowThreshold ()
        {
            return verySlowThreshold;
        }

        public virtual void setVerySlowThreshold (int verySlowThreshold)
        {
            this.verySlowThreshold = verySlowThreshold;
        }

        public virtual String getSlowMessage ()
        {
            return slowMessage;
        }

        public virtual void setSlowMessage (String slowMessage)
        {
            this.slowMessage = slowMessage;
        }

        public virtual String getVerySlowMessage ()
        {
            return verySlowMessage;
        }

        public virtual void setVerySlowMessage(String verySlowMessage)
        {
            this.verySlowMessage = verySlowMessage;
        }

        public virtual String getSlowThresholdForDisplay()
        {
            return this.slowThresholdForDisplay;
        }

        public virtual void setSlowThresholdForDisplay (String slowThresholdForDisplay)
        {
            this.slowThresholdForDisplay = slowThresholdForDisplay;
        }

        public virtual String getVerySlowThresholdForDisplay ()
        {
            return verySlowThresholdForDisplay;
        }

        public virtual void setVerySlowThresholdForDisplay (String verySlowThresholdForDisplay)
        {
            this.verySlowThresholdForDisplay = verySlowThresholdForDisplay;
        }

        /// <summary>
        /// Created by this initializer for every instance, so it is never null, and the
        /// moving-average getter, setter and deepCopy can reach its movingAverage field directly.
        /// </summary>
        private BTCurrentMinuteMovingAverage movingAverage = new BTCurrentMinuteMovingAverage ();

        public virtual float getMovingAverage ()
        {
            return movingAverage.movingAverage;
        }

        public virtual void setMovingAverage (float movingAverage)
        {
            this.movingAverage.movingAverage = movingAverage;
        }

        /// <summary>
        /// Sets the transaction id and the caller chain in one call; neither has a setter of its
        /// own.
        /// </summary>
        public virtual void setTransactionId (long id, IList<ComponentLink> callerChain)
        {
            this.id = id;
            this.callerChain = callerChain;
        }

        public virtual long getTransactionId ()
        {
            return id;
        }

        public virtual IList<ComponentLink> getCallerChain ()
        {
            return callerChain;
        }

        public virtual void setStallMessage (String stallMessage)
        {
            this.stallMessage = stallMessage;
        }

        public virtual String getStallMessage ()
        {
            return stallMessage;
        }
    }
}
