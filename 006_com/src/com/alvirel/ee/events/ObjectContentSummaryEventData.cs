/*
 * Carries an object content summary event: the shared AgentEventData fields plus one long,
 * affectedEntityAddId. Equals, GetHashCode and ToString come from the base class, so this ID does
 * not affect equality, hashing or the text form.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events
{
	/// <summary>
	/// <seealso cref="AgentEventData"/> subclass that encapsulates an object content summary event.
	/// </summary>
	internal class ObjectContentSummaryEventData : AgentEventData, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private long affectedEntityAddId;

		public ObjectContentSummaryEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, string summary, long affectedEntityAddId) : base(timestamp, notificationSeverity, type, eventDetails, summary)
		{
			this.affectedEntityAddId = affectedEntityAddId;
		}

		/// <summary>
		/// Leaves affectedEntityAddId at 0; set it afterwards with setAffectedEntityAddId.
		/// </summary>
		public ObjectContentSummaryEventData() : base()
		{
		}

		public virtual long getAffectedEntityAddId()
		{
			return affectedEntityAddId;
		}

		public virtual void setAffectedEntityAddId(long affectedEntityAddId)
		{
			this.affectedEntityAddId = affectedEntityAddId;
		}
	}

}
