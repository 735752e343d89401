/*
 * Operation service for memory leak work. Collection capture takes a period and a survival age in
 * minutes. Summary, dump and trace handlers take an add id, an operation name, a duration in
 * milliseconds and an operation id. Trace and deep-size checks take an object and a transformation
 * id, and three calls disable separate kinds of tracking.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
        public interface IMemoryLeakDetectionService : IAgentOperationService
        {
                void handleCaptureCollectionOperation(int capturePeriodInMins, int survivalAgeInMins);

                void handleContentSummaryOperation(long addId, string operationName, long durationInMillis, long operationId);

                void executeTraceOperationsIfAny(object obj, int transformationId);

                void executeDeepSizeOperationsIfAny(object obj, int transformationId);

                void handleActivityTraceOperation(long addId, string operationName, long durationInMillis, long operationId);

                void executeTraceForCustomClassMethod(object obj);

                void handleContentDumpOperation(long addId, string operationName, long durationInMillis, long operationId);

                /// <summary>
                /// Unlike the id-based handlers, this one takes class and method names and a
                /// duration in minutes.
                /// </summary>
                void handleActivityTraceForClassAndMethod(string className, string methodName, int durationInMins);

                void disableMIDSTracking();

                void disableConstructorTracking();

                void disableCollectionTracking();
        }
}
