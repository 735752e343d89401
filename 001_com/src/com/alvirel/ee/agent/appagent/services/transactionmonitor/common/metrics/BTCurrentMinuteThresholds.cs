/*
 * Mutable holder for one business transaction's current-minute thresholds: integer slow and
 * very-slow limits, the message and display string for each, a moving average, the transaction id
 * with its caller chain, and a stall message. All accessors read or write the fields directly,
 * with no checks or conversion. deepCopy builds a new instance from the current field values.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.debug;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	public class BTCurrentMinuteThresholds : AgentDebugSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		/// <summary>
		/// Integer limits for the two levels, slow and very slow; nothing here checks that the
		/// very-slow value is the larger one.
		/// </summary>
		internal int slowThreshold;
		internal int verySlowThreshold;
		/// <summary>
		/// Free-text messages attached to each level; they are separate from the ForDisplay strings
		/// below.
		/// </summary>
		internal string slowMessage;
		internal string verySlowMessage;
		internal string slowThresholdForDisplay;
		internal string verySlowThresholdForDisplay;

		/// <summary>
		/// Stored and returned as is; nothing in this class computes it.
		/// </summary>
		private float movingAverage;

		/// <summary>
		/// Set only together with txId through setTransactionId, so both always come from the same
		/// call.
		/// </summary>
		private IList<ComponentLink> callerChain;

		private long txId;
		private string stallMessage;

		public virtual BTCurrentMinuteThresholds deepCopy()
		{
			// The caller chain is assigned by reference, so the copy and the original share one
			// list object; any change to that list shows through both.
			return new BTCurrentMinuteThresholds() {slowThreshold = slowThreshold, verySlowThreshold = verySlowThreshold, slowMessage = slowMessage, verySlowMessage = verySlowMessage, slowThresholdForDisplay = slowThresholdForDisplay, verySlowThresholdForDisplay = verySlowThresholdForDisplay, movingAverage = movingAverage, callerChain = callerChain, txId = txId};
		}

		public override string ToString()
		{
			// Only the two integer limits appear here; messages, ids and the average are left out.
			return "BTCurrentMinuteThresholds: slow: " + slowThreshold + ", very slow: " + verySlowThreshold;
		}

		public virtual int getSlowThreshold()
		{
			return this.slowThreshold;
		}

		public virtual void setSlowThreshold(int slowThreshold)
		{
			this.slowThreshold = slowThreshold;
		}

		public virtual int getVerySlowThreshold()
		{
			return this.verySlowThreshold;
		}

		public virtual void setVerySlowThreshold(int verySlowThreshold)
		{
			this.verySlowThreshold = verySlowThreshold;
		}

		public virtual string getSlowMessage()
		{
			return slowMessage;
		}

		public virtual void setSlowMessage(string slowMessage)
		{
			this.slowMessage = slowMessage;
		}

		public virtual string getVerySlowMessage()
		{
			return verySlowMessage;
		}

		public virtual void setVerySlowMessage(string verySlowMessage)
		{
			this.verySlowMessage = verySlowMessage;
		}

		public virtual string getSlowThresholdForDisplay()
		{
			return slowThresholdForDisplay;
		}

		public virtual void setSlowThresholdForDisplay(string slowThresholdForDisplay)
		{
			this.slowThresholdForDisplay = slowThresholdForDisplay;
		}

		public virtual string getVerySlowThresholdForDisplay()
		{
			return verySlowThresholdForDisplay;
		}

		public virtual void setVerySlowThresholdForDisplay(string verySlowThresholdForDisplay)
		{
			this.verySlowThresholdForDisplay = verySlowThresholdForDisplay;
		}

		public virtual float getMovingAverage()
		{
			return movingAverage;
		}

		public virtual void setMovingAverage(float movingAverage)
		{
			this.movingAverage = movingAverage;
		}

		/// <summary>
		/// Transaction id and caller chain are written together, so a caller cannot update one
		/// without supplying the other.
		/// </summary>
		public virtual void setTransactionId(long id, IList<ComponentLink> callerChain)
		{
			txId = id;
			this.callerChain = callerChain;
		}

		public virtual long getTransactionId()
		{
			return txId;
		}

		public virtual IList<ComponentLink> getCallerChain()
		{
			return callerChain;
		}

		public virtual void setStallMessage(string stallMessage)
		{
			this.stallMessage = stallMessage;
		}

		public virtual string getStallMessage()
		{
			return stallMessage;
		}
	}

}
