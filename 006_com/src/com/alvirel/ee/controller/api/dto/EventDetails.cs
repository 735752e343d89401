using System.Collections.Generic;

namespace com.alvirel.ee.controller.api.dto
{
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	/// <summary>
	/// Event data as name-value pairs, typed properties and user comments under an event id.
	/// </summary>
	internal class EventDetails : AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private NameValuePair[] eventDetails;
		private TypedNameValuePair[] eventProperties;
		private UserComment[] userComments;
		private long eventId;

		public EventDetails() : base()
		{
		}

		/// <summary>
		/// Rejects null here, but the public setter and default constructor still allow a null
		/// array.
		/// </summary>
		protected internal EventDetails(NameValuePair[] eventDetails) : base()
		{
			if (eventDetails == null)
			{
				// Thrown by hand, so callers see a NullReferenceException with this message.
				throw new System.NullReferenceException("name-value pair event details is null");
			}
			this.eventDetails = eventDetails;
		}

		// Returns all entries in the NVPair array for the key with its values.
		// This is useful for scenarios where a datacollector has multiple entries associated,
		// it was noticed with WSMQ.
		public virtual string[] getValues(string key)
		{
			IList<string> values = new List<string>();
			// Throws if the details array is null or any pair has a null name.
			foreach (NameValuePair nvPair in this.getEventDetails())
			{
				// Substring match, not equality: key "host" also picks "hostName". An empty key
				// matches every entry.
				if (nvPair.getName().IndexOf(key) >= 0)
				{
					values.Add(nvPair.getValue());
				}
			}
			// Keeps array order; returns an empty array when nothing matches.
			return CollectionHelper.collectionToArray<string>(values, new string[values.Count]);
		}

		/// <returns> the eventDetails </returns>
		public virtual NameValuePair[] getEventDetails()
		{
			return eventDetails;
		}

		/// <param name="eventDetails"> the eventDetails to set </param>
		public virtual void setEventDetails(NameValuePair[] eventDetails)
		{
			this.eventDetails = eventDetails;
		}

		/// <returns> the userComment </returns>
		public virtual UserComment[] getUserComments()
		{
			return userComments;
		}

		/// <param name="userComments"> the userComments to set </param>
		public virtual void setUserComments(UserComment[] userComments)
		{
			this.userComments = userComments;
		}

		/// <param name="eventId"> the eventId to set </param>
		public virtual void setEventId(long eventId)
		{
			this.eventId = eventId;
		}

		/// <returns> the eventId </returns>
		public virtual long getEventId()
		{
			return eventId;
		}

		/// <returns> the eventMetaData </returns>
		public virtual TypedNameValuePair[] getEventProperties()
		{
			return eventProperties;
		}

		/// <param name="eventProperties"> the eventMetaData to set </param>
		public virtual void setEventProperties(TypedNameValuePair[] eventProperties)
		{
			this.eventProperties = eventProperties;
		}
	}
}
