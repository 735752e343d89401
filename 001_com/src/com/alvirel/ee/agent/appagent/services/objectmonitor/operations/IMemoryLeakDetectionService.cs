/*
 * Operation service for memory diagnostics. It covers collection capture with a period and
 * survival age, and per-ID content summary, activity trace and content dump with a duration in
 * milliseconds. It also offers class-and-method activity tracing in minutes and three switches
 * that turn tracking off. Four of its five handlers report success as a bool.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
    public interface IMemoryLeakDetectionService : IAgentOperationService
    {
        bool handleCaptureCollectionOperation(int capturePeriodInMins, int survivalAgeInMins);

        bool handleContentSummaryOperation(long addId, string operationName, long durationInMillis, long operationId);

        bool handleActivityTraceOperation(long addId, string operationName, long durationInMillis, long operationId);

        bool handleContentDumpOperation(long addId, string operationName, long durationInMillis, long operationId);

        void handleActivityTraceForClassAndMethod(string className, string methodName, int durationInMins);

        void disableMIDSTracking();

        void disableConstructorTracking();

        void disableCollectionTracking();
    }
}
