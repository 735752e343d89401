/*
 * Decides from elapsed time and an error flag whether something qualifies.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public interface ISnapshotEligibility
	{
		bool checkIfEligible(int timeTaken, bool errorOccurred);
		
	}
}
