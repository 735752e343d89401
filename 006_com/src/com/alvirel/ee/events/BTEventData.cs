/*
 * Holds a business transaction event: the common AgentEventData fields plus a set of business
 * transaction IDs. Equality, hashing and ToString each extend the base versions with that ID set,
 * so two events match only when both the shared fields and the IDs agree.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.events
{
	/// <summary>
	/// <seealso cref="AgentEventData"/> subclass that encapsulates Business Transaction event.
	/// </summary>
	public class BTEventData : AgentEventData, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Created eagerly with capacity 1 and load factor 1, so addBtID can add without a null
		/// check even after the parameterless constructor.
		/// </summary>
		private ADHashSet<long?> btIDs = new ADHashSet<long?>(1, 1f);

		public BTEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, string summary, long btID) : base(timestamp, notificationSeverity, type, eventDetails, summary)
		{
			addBtID(btID);
		}

		public BTEventData(long timestamp, NotificationSeverity? notificationSeverity, EventType? type, ADMap<string, string> eventDetails, string summary) : base(timestamp, notificationSeverity, type, eventDetails, summary)
		{
		}

		public BTEventData() : base()
		{
		}

		public virtual void addBtID(long btID)
		{
			this.btIDs.add(new long?(btID));
		}

		public virtual ADHashSet<long?> getBtIDs()
		{
			return this.btIDs;
		}

		public virtual void setBtIDs(ADHashSet<long?> value)
		{
			this.btIDs = value;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// The exact runtime type is required, so a BTEventData never equals a subclass
			// instance or a plain AgentEventData.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			if (!base.Equals(o))
			{
				return false;
			}

			BTEventData that = (BTEventData) o;
			return EqualsUtil.safeCompareCollections(btIDs, that.btIDs);

		}

		public override int GetHashCode()
		{
			int result = 17;

			// Folds the base hash in before the ID set, so every field that Equals compares also
			// feeds the hash.
			result = 37 * result + base.GetHashCode();
			result = 37 * result + CollectionHelper.getJavaAlgorithmCollectionHashCode(btIDs);

			return result;
		}

		public override string ToString()
		{
			return "Event Data for BT ID[" + CollectionHelper.collectionToString(btIDs) + "] " + base.ToString();
		}
	}

}
