/*
 * Single callback for when leak candidate evaluation is done.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor
{
        public interface LeakDetectionSessionControl
        {
                void onLeakCandidateEvaluatorDone();
        }
}
