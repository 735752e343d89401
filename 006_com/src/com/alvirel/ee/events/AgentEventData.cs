using System;
using System.Collections.Generic;
using System.Text;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.events
{

	/// <summary>
	/// Base class for all EffectiveEvent managed classes. It encapsulates all the generic fields related
	/// to an agent event which include
	/// 
	/// timestamp 
	/// summary
	/// severity
	/// type
	/// event details
	///  - which in turn includes a timestamp, type and custom properties,
	///     depending on the type of event
	/// </summary>
	public class AgentEventData : RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Timestamp at which the event occurred. </summary>
		private long timestamp;

		/// <summary>
		/// If the event was a notification, this gives info about the severity
		/// </summary>
		private NotificationSeverity? notificationSeverity;

		/// <summary>
		/// Type of event, one of <seealso cref="EventType"/> </summary>
		private EventType? type;
		/// <summary>
		/// Value for the <seealso cref="EventPropertiesKeys#SUMMARY"/> event property.
		/// Can be used to get a human readable summary or title for the event.
		/// </summary>
		private string summary;
		/// <summary>
		/// Map of event properties. Can include properties that tell more about what triggered
		/// the event, run-time data, metric values, etc.
		/// 
		/// See actual events and also <seealso cref="EventPropertiesKeys"/> for predefined set of properties
		/// </summary>
		private ADMap<string, string> eventDetails;

		/// <summary>
		/// Stays null until the first error id is added; getErrorIDs hides the null.
		/// </summary>
		private ADHashSet<long?> errorIDs;
		/// <summary>
		/// Map of correlations where key is correlation id. Value is the type of correlation.
		/// Example: A Transient Failure can correlate to a slow activity or an error.
		/// </summary>
		private ADMap<string, EventCorrelationType?> correlationMap;

		private bool archived;

		private long endTime;

		private string guid;

		private string subType;

		private EntityDefinition triggeredEntity;

		private IList<EntityDefinition> triggeredEntities; 

		private ADMap<string, object> eventProperties;


		public AgentEventData()
		{
			//only for serialization
		}

		/// <summary>
		/// Same as the five-argument form, but also records one error id.
		/// </summary>
		public AgentEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, string summary, long errorID) : this()
		{
			this.timestamp = timestamp;
			this.notificationSeverity = notificationSeverity;
			this.type = type;
			addEventDetails(eventDetails);
			this.summary = summary;
			addErrorID(errorID);
		}

			public AgentEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, string summary) : this()
		{
			this.timestamp = timestamp;
			this.notificationSeverity = notificationSeverity;
			this.type = type;
			addEventDetails(eventDetails);
			this.summary = summary;
		}

		public AgentEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, EventMessage? message) : this(timestamp, notificationSeverity, type, eventDetails, EventMessageBundle.getBundle().getMessage(message))
		{
		}

		
		/// <returns> the archived </returns>
		public virtual bool isArchived()
		{
			return archived;
		}

		/// <param name="archived"> the archived to set </param>
		public virtual void setArchived( bool archived )
		{
			this.archived = archived;
		}

		public virtual void addErrorID( long errorID )
		{
		  if ( errorIDs == null )
		  {
			this.errorIDs = new ADHashSet<long?>(1, 1f);
		  }
		  errorIDs.add(new long?(errorID));
		}

		/// <summary>
		/// The first call copies the incoming set; later calls merge into it. A null argument is
		/// passed straight to the set and is not checked here.
		/// </summary>
		public virtual void addErrorID( ADHashSet<long?> errorIDs)
		{
		  if ( this.errorIDs == null )
		  {
			this.errorIDs = new ADHashSet<long?>(errorIDs);
		  }
		  else
		  {
			this.errorIDs.addAll(errorIDs);
		  }
		}

		/// <summary>
		/// A null field gives a fresh empty set, so adding to the result is lost.
		/// </summary>
		public virtual ADHashSet<long?> getErrorIDs()
		{
			if (errorIDs == null)
			{
				return CollectionHelper.emptySerializableSet<long?>();
			}
			return errorIDs;
		}

		public virtual void setErrorIDs( ADHashSet<long?> errorIDs)
		{
			this.errorIDs = errorIDs;
		}

		/// <returns> the timestamp </returns>
		public virtual long getTimestamp()
		{
			return timestamp;
		}

		/// <param name="timestamp"> the timestamp to set </param>
		public virtual void setTimestamp(long timestamp)
		{
			this.timestamp = timestamp;
		}

		/// <returns> the notificationSeverity </returns>
		public virtual NotificationSeverity? getNotificationSeverity()
		{
			return notificationSeverity;
		}

		/// <param name="notificationSeverity"> the notificationSeverity to set </param>
		public virtual void setNotificationSeverity(NotificationSeverity? notificationSeverity)
		{
			this.notificationSeverity = notificationSeverity;
		}

		/// <returns> the type </returns>
		public virtual EventType? getType()
		{
			return type;
		}

		/// <param name="type"> the type to set </param>
		public virtual void setType(EventType? type)
		{
			this.type = type;
		}

		/// <returns> the eventDetails, or an empty map if this is null. </returns>
		public virtual ADMap<string, string> getEventDetails()
		{
			if (eventDetails == null)
			{
				return CollectionHelper.emptySerializableMap<string, string>();
			}
			return eventDetails;
		}

		/// <param name="map"> the eventDetails to set </param>
		public virtual void setEventDetails(ADMap<string, string> map)
		{
		  if ( map != null )
		  {
			if ( eventDetails == null )
			{
			  this.eventDetails = new ADHashMap<string, string>(map);
			}
			else
			{
			  this.eventDetails.putAll(map);
			}
		  }
		}

		/// <summary>
		/// Adds event detail to the existing event details map
		/// </summary>
		/// <param name="name"> the name of the entry to add </param>
		/// <param name="value"> the value of the entry to add </param>
		public virtual void addEventDetail(string name, string value)
		{
		  if ( eventDetails == null )
		  {
			this.eventDetails = new ADHashMap<string, string>(1, 1f);
		  }
		  this.eventDetails.put(name, value);
		}

		public virtual void addEventDetails(ADMap<string, string> map)
		{
			if ( map != null )
			{
			  if ( eventDetails == null )
			  {
				this.eventDetails = new ADHashMap<string, string>(map);
			  }
			  else
			  {
				this.eventDetails.putAll(map);
			  }
			}
		}

	/// <summary>
	/// Values are stored as object, but only strings can be added through this method.
	/// </summary>
	public virtual void addEventProperty(string name, string value)
	{
	  if ( eventProperties == null )
	  {
		this.eventProperties = new ADHashMap<string, object>(1, 1f);
	  }
	  eventProperties.put(name, value);
	}

		/// <returns> the summary </returns>
		public virtual string getSummary()
		{
			return summary;
		}

		/// <param name="summary"> the summary to set </param>
		public virtual void setSummary(string summary)
		{
			this.summary = summary;
		}

		/// <returns> the correlationMap or an empty map if this is null. </returns>
		public virtual ADMap<string, EventCorrelationType?> getCorrelationMap()
		{
			if (correlationMap == null)
			{
				return CollectionHelper.emptySerializableMap<string, EventCorrelationType?>();
			}
			return correlationMap;
		}

		/// <param name="correlationMap"> the correlationMap to set </param>
		public virtual void setCorrelationMap(ADMap<string, EventCorrelationType?> correlationMap)
		{
			this.correlationMap = correlationMap;
		}

		public virtual void addCorrelationID(string correlationID, EventCorrelationType? type)
		{
		  if ( correlationMap == null )
		  {
			this.correlationMap = new ADHashMap<string, EventCorrelationType?>(1, 1f);
		  }
		  this.correlationMap.put(correlationID, type);
		}


		/// <summary>
		/// Covers the same fields as Equals, but skips endTime, guid, sub-type, entities and
		/// properties. Null severity, type and summary add nothing, so the hashes are consistent
		/// with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int result = 17;

			result = 37 * result + (int)(timestamp ^ ((long)((ulong)timestamp >> 32)));

			if (notificationSeverity != null)
			{
				result = 37 * result + EnumHelper.getHashCode((int)notificationSeverity.Value);
			}

			if (type != null)
			{
				result = 37 * result + EnumHelper.getHashCode((int)type.Value);
			}

			// A null map and an empty map must hash alike, because Equals compares the empty-map
			// forms from the getters.
			result = 37 * result + CollectionHelper.getJavaAlgorithmMapHashCode(eventDetails);

			if (summary != null)
			{
				result = 37 * result + summary.GetHashCode();
			}

			result = 37 * result + CollectionHelper.getJavaAlgorithmCollectionHashCode(errorIDs);

			result = 37 * result + CollectionHelper.getJavaAlgorithmMapHashCode(correlationMap);



			return result;
		}

		public override bool Equals(object obj)
		{
			// Uses an is check, so a base instance can equal a subclass instance, while the
			// subclasses use exact type checks; the relation is not symmetric across the
			// hierarchy.
			if (!(obj is AgentEventData))
			{
				return false;
			}

			AgentEventData that = (AgentEventData) obj;

			if (this.getTimestamp() != that.getTimestamp())
			{
				return false;
			}

			NotificationSeverity? thisSeverity = this.getNotificationSeverity();
			NotificationSeverity? thatSeverity = that.getNotificationSeverity();
			// Both the value and HasValue are compared, so null does not equal the enum's default
			// value.
			if ( thisSeverity.GetValueOrDefault() != thatSeverity.GetValueOrDefault() || thisSeverity.HasValue != thatSeverity.HasValue)
			{
				return false;
			}

			EventType? thisType = this.getType();
			EventType? thatType = that.getType();
			if ( thisType.GetValueOrDefault() != thatType.GetValueOrDefault() || thisType.HasValue != thatType.HasValue)
			{
				return false;
			}

			// The getters turn null into empty, so a missing collection equals an empty one.
			if (!EqualsUtil.safeCompareMaps( getEventDetails(), that.getEventDetails()))
			{
				return false;
			}

			if (!EqualsUtil.safeCompareStrings( this.getSummary(), that.getSummary()))
			{
				return false;
			}

			if (!EqualsUtil.safeCompareCollections( getErrorIDs(), that.getErrorIDs()))
			{
				return false;
			}

			if (!EqualsUtil.safeCompareMaps( getCorrelationMap(), that.getCorrelationMap()))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Get the end time of the event. Not every event has an end time.
		/// If the event doesn't have an end time, the return value will be 0.
		/// </summary>
		public virtual long getEndTime()
		{
			return endTime;
		}

		/// <summary>
		/// Sets the end time for the event.
		/// </summary>
		/// <param name="endTime"> the endTime of the event. </param>
		public virtual void setEndTime(long endTime)
		{
			this.endTime = endTime;
		}

		public virtual string getGuid()
		{
			return guid;
		}

		public virtual void setGuid(string guid)
		{
			this.guid = guid;
		}

		public virtual string getSubType()
		{
			return subType;
		}

		public virtual void setSubType(string subType)
		{
			this.subType = subType;
		}

		public virtual EntityDefinition getTriggeredEntity()
		{
			return triggeredEntity;
		}

		public virtual void setTriggeredEntity(EntityDefinition triggeredEntity)
		{
			this.triggeredEntity = triggeredEntity;
		}

		public virtual IList<EntityDefinition> getTriggeredEntities()
		{
			return triggeredEntities;
		}

	  public virtual void setTriggeredEntities(IList<EntityDefinition> triggeredEntities)
	  {
		this.triggeredEntities = triggeredEntities;
	  }

	  /// <summary>
	  /// Gets an optional set of properties that are related to the event.
	  /// </summary>
	  /// <returns> the event properties, or null if none. </returns>
		
	  public virtual ADMap<string, object> getEventProperties()
	  {
		return eventProperties;
	  }
	  /// <summary>
	  /// Sets an optional set of properties that are related to the event.
	  /// </summary>
	  public virtual void setEventProperties(ADMap<string, object> eventProperties)
	  {
		this.eventProperties = eventProperties;
	  }

		public override string ToString()
		{
			StringBuilder strBuilder = new StringBuilder();
			strBuilder.Append("Agent Event Type").Append("[").Append(getType()).Append("]").Append("\n");
			strBuilder.Append("Occurred at Time").Append("[").Append(getTimestamp()).Append("]").Append("\n");
			strBuilder.Append("Summary").Append("[").Append(getSummary()).Append("]").Append("\n");
			strBuilder.Append("Severity").Append("[").Append(getNotificationSeverity()).Append("]").Append("\n");
			strBuilder.Append("Event Details").Append("[").Append(CollectionHelper.mapToString(getEventDetails())).Append("]").Append("\n");
			strBuilder.Append("Error IDs").Append("[").Append(CollectionHelper.collectionToString(getErrorIDs())).Append("]").Append("\n");
			strBuilder.Append("Correlation Map").Append("[").Append(CollectionHelper.mapToString(getCorrelationMap())).Append("]").Append("\n");
			// The event properties may be null here, unlike the other maps, which come from
			// null-safe getters.
			strBuilder.Append("EventProperties").Append("[").Append(CollectionHelper.mapToString(getEventProperties())).Append("]").Append("\n");
			return strBuilder.ToString();
		}
	}

}
