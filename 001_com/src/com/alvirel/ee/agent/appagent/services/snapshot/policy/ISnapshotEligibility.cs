/*
 * Decides eligibility from the time taken and whether an error occurred.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
    public interface ISnapshotEligibility
    {
        bool checkIfEligible(int timeTaken, bool errorOccurred);
    }
}
