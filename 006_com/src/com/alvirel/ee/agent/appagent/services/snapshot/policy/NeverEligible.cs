/*
 * Eligibility rule that rejects every snapshot whatever the time taken or error flag;
 * NEVER_ELIGIBLE is the shared instance.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public class NeverEligible : ISnapshotEligibility
	{
		public static readonly NeverEligible NEVER_ELIGIBLE = new NeverEligible();

		public virtual bool checkIfEligible(int timeTaken, bool errorOccurred)
		{
			return false;
		}
	}

}
