using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	/// <summary>
	/// Failure Tracker
	/// GoF Pattern - Abstract classes - Template Pattern
	/// Do not add anything here that cannot be spoiled
	/// Helper to execute all common logic, responsibility of sub-classes to initialize all data structures necessary for book-keeping
	/// Only sub-class calls allowed, hence constructor is kept protected.
	/// </summary>
	internal abstract class ATracker : IBTDataLifecycleListener
	{
		protected ATracker()
		{
		}

		public abstract void onTransactionMonitorHotDisable();

		public abstract void onTransactionMonitorHotEnable();

		/// <summary>
		/// Valid ids run from 1 to TRANSFORMATION_LIMIT inclusive, so index 0 of any id-indexed
		/// array is never used and arrays need TRANSFORMATION_LIMIT + 1 slots.
		/// </summary>
		protected internal virtual bool isValidTransformationId(int transformationId)
		{
			return transformationId > 0 && (transformationId <= TRANSFORMATION_LIMIT);
		}

		/// <summary>
		/// Sizes every per-id array in subclasses; changing it changes their memory and the valid
		/// id range together.
		/// </summary>
		public const int TRANSFORMATION_LIMIT = 5000;
	}
}
