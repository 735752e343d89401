namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	/// <summary> A class to represent an eligibility policy that always returns yes.
	/// 
	/// </summary>
	public class AlwaysEligible : ISnapshotEligibility
	{
		/// <summary>
		/// Shared instance; the class keeps no state, so one copy serves every caller.
		/// </summary>
		public static readonly AlwaysEligible ALWAYS_ELIGIBLE = new AlwaysEligible();
		
		/// <summary>
		/// Ignores time taken and errors.
		/// </summary>
		public virtual bool checkIfEligible(int timeTaken, bool errorOccurred)
		{
			return true;
		}
	}
}
