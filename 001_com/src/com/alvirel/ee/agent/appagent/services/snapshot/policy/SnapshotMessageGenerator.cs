using com.alvirel.ee.agent.appagent.services.snapshot;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	/// <summary>
	/// This class centralizes message strings that aid
	/// in testing and monitoring snapshot policy changes.
	/// </summary>
	public class SnapshotMessageGenerator
	{

		/// <summary>
		/// See analysis of "Capture Data for Next N Transactions" func from ADCallConfigResolver
		/// </summary>
		public static string getMessageForOnDemand()
		{
			// These strings are the snapshot-reason texts; changing wording changes what is
			// reported for each capture policy.
			return "On-Demand Snapshot collection.";
		}

		public static string getMessageForOnDemandLocal()
		{
			return
				"This snapshot was collected as On-Demand Snapshot collection was enabled for this node locally.";
		}

        /// <summary>
        /// See analysis of "Capture First N Seconds Transactions" func from ADCallConfigResolver </summary>
        /// <param name="secondsDurationStartupSnapshots"> </param>
        public static string getMessageForApplicationStartup(int secondsDurationStartupSnapshots)
		{
			return "Application Startup Snapshot - Duration of first " + secondsDurationStartupSnapshots + " seconds.";
		}

		/// <summary>
		/// Same as <seealso cref="getMessageForFirstOccurrenceSampling(int)"/> </summary>
		/// <param name="rate">
		///         1 in n tm </param>
		/// <returns> message of selection criteria for interrogation use cases </returns>
		public static string getMessageForOccurrenceSampling(int rate)
		{
			// Interval sampling and first-occurrence sampling deliberately produce the same
			// message.
			return getMessageForFirstOccurrenceSampling(rate);
		}

		/// <summary>
		/// See analysis of "Capture If Occurrence Matches" func from ADCallConfigResolver </summary>
		/// <param name="rate"> </param>
		/// <returns> </returns>
		public static string getMessageForFirstOccurrenceSampling(int rate)
		{
			// With rate 10 this reads "Scheduled Snapshots: one every 10 requests".
			return "Scheduled Snapshots: one every " + rate + " requests";
		}

		/// <summary>
		/// See analysis of isCapturingBasedOnTime from ADCallConfigResolver </summary>
		/// <param name="rate">
		///         1 in n minutes </param>
		/// <param name="nextTimeStamp"> not used in the message </param>
		/// <returns> message of selection criteria for interrogation use cases </returns>
		public static string getMessageForTimeSampling(int rate, long nextTimeStamp)
		{
			// Only the rate appears in the text; nextTimeStamp has no effect on the message.
			return "Scheduled Snapshots: one every " + rate + " minutes";
		}

		/// <summary>
		/// If the snapshot triggered was a cross-app snapshot, this will be the message sent
		/// For ADCallConfigResolver </summary>
		public static string getMessageForCrossAppSnapshot()
		{
			return "Snapshot triggered due to cross-app BT snapshot recommendation";
		}
	}

}
