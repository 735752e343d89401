/*
 * Snapshot statistics: a detail-mode flag, a current-snapshot count that moves up and down,
 * completions keyed by transaction and policy name, and callstack samples counted as taken or
 * dropped.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot
{
    public interface ISnapshotInfoProvider
    {
        void setDetailMode(bool detailMode);
	
	    bool isDetailMode();
	
	    //snapshot service
	    void incrementNumberOfCurrentSnapshots();
	
	    void decrementNumberOfCurrentSnapshots();
	
	    void incrementCompletedShapshots(string tranName, string policyName);
	
	    void incrementDroppedCallstackSamples();
	
	    void incrementCallstackSamplesTaken();
    }
}
