/*
 * Carries an activity trace event: the shared AgentEventData fields plus one long,
 * traceTargetAddId, set through the constructor or the setter. Equals and GetHashCode are
 * inherited, so two instances that differ only in traceTargetAddId compare equal.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events
{
	/// <summary>
	/// <seealso cref="AgentEventData"/> subclass that encapsulates an activity trace event.
	/// </summary>
	internal class ActivityTraceEventData : AgentEventData, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private long traceTargetAddId;

		public ActivityTraceEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, string summary, long traceTargetAddId) : base(timestamp, notificationSeverity, type, eventDetails, summary)
		{
			this.traceTargetAddId = traceTargetAddId;
		}

		/// <summary>
		/// Leaves traceTargetAddId at 0 and every base field at its default.
		/// </summary>
		public ActivityTraceEventData() : base()
		{
		}

		public virtual long getTraceTargetAddId()
		{
			return traceTargetAddId;
		}

		public virtual void setTraceTargetAddId(long traceTargetAddId)
		{
			this.traceTargetAddId = traceTargetAddId;
		}
	}

}
