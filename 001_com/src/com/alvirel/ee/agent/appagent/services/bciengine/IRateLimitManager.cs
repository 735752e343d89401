/*
 * Answers whether a transformation ID is rate limited, and can also be reset and stopped.
 */
namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    public interface IRateLimitManager
    {
        bool isRateLimited(int transformationId);

        void reset();

        void stop();
    }
}
