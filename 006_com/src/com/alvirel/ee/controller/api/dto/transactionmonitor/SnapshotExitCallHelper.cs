namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{

	/// <summary>
	/// A set of helper methods for snapshot exit calls.
	/// </summary>
	internal class SnapshotExitCallHelper
	{

		/// <returns> the max integer </returns>
		public static int getMaxInt()
		{
			return int.MaxValue;
		}

		/// <returns> the min integer </returns>
		public static int getMinInt()
		{
			return int.MinValue;
		}

		/// <summary>
		/// An exit call counts as asynchronous only when its Asynchronous property is exactly
		/// "Yes".
		/// </summary>
		public static bool isAsync(SnapshotExitCall exitCall)
		{
			return exitCall.containsProperty("Asynchronous", "Yes");
		}
	}
}
