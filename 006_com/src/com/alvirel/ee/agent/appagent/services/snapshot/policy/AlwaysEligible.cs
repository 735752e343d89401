/*
 * Eligibility rule that approves every snapshot whatever the time taken or error flag;
 * ALWAYS_ELIGIBLE is the shared instance.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public class AlwaysEligible : ISnapshotEligibility
	{
		public static readonly AlwaysEligible ALWAYS_ELIGIBLE = new AlwaysEligible();

		public virtual bool checkIfEligible(int timeTaken, bool errorOccurred)
		{
			return true;
		}
	}

}
