using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
	/// <summary>
	/// A comparator to sort snapshot exit calls by descending time taken.
	/// </summary>
	internal class SnapshotExitCallComparer : IComparer<SnapshotExitCall>
	{
		/// <summary>
		/// The arguments are reversed so larger times sort first; for example 50 ms comes before 20
		/// ms.
		/// </summary>
		public virtual int Compare(SnapshotExitCall sec1 , SnapshotExitCall sec2)
        {
			// Null entries are not handled, so the times are read directly.
			int t1 = sec1.getTimeTakenInMillis();
			int t2 = sec2.getTimeTakenInMillis();
			if (t1 < t2)
			{
				return 1;
			}
			if (t1 > t2)
			{
				return -1;
			}
			return 0;
		}
	}

}
