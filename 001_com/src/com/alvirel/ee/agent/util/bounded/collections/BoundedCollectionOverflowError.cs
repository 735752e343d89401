/*
 * Reports a bounded collection overflow as an agent internal error, built from the BoundsEnforcer
 * that detected it. The constructor computes the display name and the summary once and keeps them.
 * The display name is reused as the unique key, the event detail key and the event detail. The
 * summary serves as both summary and event summary. Error keys wrap the enforcer itself, so every
 * overflow error from one enforcer shares a key.
 */
using System;
using System.Text;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.util.collections.bounded;

namespace com.alvirel.ee.agent.util.bounded.collections
{

	/// <summary>
	/// Document an overflow when adding an element of to a bounded collection.
	/// </summary>
	/// <since> 3.3.0 </since>
	public class BoundedCollectionOverflowError : AErrorObject
	{
		//The enforcer of the collection that generated this error
		internal BoundsEnforcer boundsEnforcer;

		private readonly string displayName;
		private readonly string summary;

		public BoundedCollectionOverflowError(BoundsEnforcer boundsEnforcer) : base(boundsEnforcer)
		{
			this.boundsEnforcer = boundsEnforcer;

			// The policy is read once here, so a later policy change on the enforcer does not
			// alter this error's summary.
			BoundsPolicy? policy = boundsEnforcer.getPolicyToUse();

			displayName = "com.alvirel.BoundedCollectionOverflowError - " + boundsEnforcer.getBoundsPropertyName();
			summary = createSummaryText(policy, boundsEnforcer);
		}

		private static string createSummaryText(BoundsPolicy? policy, BoundsEnforcer boundsEnforcer)
		{
			StringBuilder stringBuilder = new StringBuilder();

			// Only WARN_IF_BOUND_EXCEEDED gives the "Warning" prefix; any other policy, null
			// included, gives "Error". For example, a warn policy yields "Warning - Overflow for "
			// followed by the enforcer's ToString text.
			if (policy == BoundsPolicy.WARN_IF_BOUND_EXCEEDED)
			{
				stringBuilder.Append("Warning");
			}
			else
			{
				stringBuilder.Append("Error");
			}

			stringBuilder.Append(" - Overflow for " + boundsEnforcer);
			return stringBuilder.ToString();
		}

		public override ErrorType? getType()
		{
			return ErrorType.AGENT_INTERNAL_ERROR;
		}

		public override bool matchName(string name)
		{
			// Matches against the enforcer's full ToString text, not against the display name, so
			// the two forms are not interchangeable.
			return boundsEnforcer.ToString().Equals(name);
		}

		public override string getDisplayName()
		{
			return displayName;
		}

		public override string getSummary()
		{
			return summary;
		}

		public override ErrorKey getErrorKey()
		{
			return new OverflowErrorKey(boundsEnforcer);
		}

		private class OverflowErrorKey :ErrorKey
		{
			internal readonly BoundsEnforcer boundsEnforcer;

			internal OverflowErrorKey(BoundsEnforcer boundsEnforcer)
			{
				this.boundsEnforcer = boundsEnforcer;
			}

			public override int GetHashCode()
			{
				return boundsEnforcer.GetHashCode();
			}

			public override bool Equals(object o)
			{
				bool isEqual = this == o;
				if (!isEqual && o is OverflowErrorKey)
				{
					OverflowErrorKey other = (OverflowErrorKey) o;
					// Casting to object forces reference comparison, so two keys are equal only
					// when they wrap the very same enforcer instance.
					isEqual = ((object) this.getBoundsEnforcer() == (object) other.getBoundsEnforcer());
				}
				return isEqual;
			}

			private BoundsEnforcer getBoundsEnforcer()
			{
				return boundsEnforcer;
			}
		}

		public override string getUniqueKeyString()
		{
			return displayName;
		}

		public override string getEventSummary()
		{
			return summary;
		}

		public override string getKeyForEventDetail()
		{
			return displayName;
		}

		public override string getEventDetail()
		{
			return displayName;
		}
	}

}
