/*
 * A snapshot info provider whose constructor keeps neither argument. Every counter method does
 * nothing, detail mode always reads false whatever setDetailMode was given, and getObjectName
 * returns null.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
	internal class SnapshotInfoProvider : ISnapshotInfoProvider
	{
		public SnapshotInfoProvider(ITransactionSnapshotService snapshotService, AlviRel.Log.ILogger logger)
        {
		}

		public void setDetailMode(bool detailMode)
        {
		}

		/// <summary>
		/// Returns false even right after setDetailMode(true), since no flag is stored.
		/// </summary>
		public bool isDetailMode()
        {
			return false;
		}

		public void incrementNumberOfCurrentSnapshots()
        {
		}

		public void decrementNumberOfCurrentSnapshots()
        {
		}

		public void incrementCompletedShapshots(string tranName, string policyName)
        {
		}

		public void incrementDroppedCallstackSamples()
        {
		}

		public void incrementCallstackSamplesTaken()
        {
		}

		public ObjectName getObjectName()
        {
			return null;
		}
	}

}
