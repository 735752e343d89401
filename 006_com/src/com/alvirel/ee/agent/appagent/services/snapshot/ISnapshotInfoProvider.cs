namespace com.alvirel.ee.agent.appagent.services.snapshot
{
        public interface ISnapshotInfoProvider
        {
                /// <summary>
                /// sets detail mode
                /// </summary>
                /// <param name="detailMode"> </param>
                void setDetailMode(bool detailMode);

                /// <summary>
                /// checks if snapshots are to be stored in detailed mode or in the form of statistical aggregated values </summary>
                /// <returns> True if in detailed mode, else false </returns>
                bool isDetailMode();

                /// <summary>
                /// Match each increment with a decrement, or the current-snapshot count only ever
                /// grows.
                /// </summary>
                void incrementNumberOfCurrentSnapshots();

                void decrementNumberOfCurrentSnapshots();

                /// <summary>
                /// Each completed snapshot is recorded together with its transaction name and
                /// policy name.
                /// </summary>
                void incrementCompletedShapshots(string tranName, string policyName);

                void incrementDroppedCallstackSamples();

                void incrementCallstackSamplesTaken();
        }
}
