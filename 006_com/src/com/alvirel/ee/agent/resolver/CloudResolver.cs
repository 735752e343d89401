/*
 * Concrete cloud user-data resolver that keeps the base class's JSON parsing, locking and success
 * check, and turns every abstract hook into a no-op or a constant.
 */
namespace com.alvirel.ee.agent.resolver
{
    using com.alvirel.ee.util.logging;
    using com.alvirel.ee.agent.util.log4j;

    /// <summary>
    /// Resolver for controller information and unique host identifier taken from cloud instance user data.
    /// </summary>
    public class CloudResolver : ACloudInstanceUserDataResolver
    {
        public CloudResolver(IADLogger logger)
            : base(logger)
        {
        }

        public override string getName()
        {
            return "CloudResolver";
        }

        public override void cancelResolution()
        {
        }

        public override void cleanUpAfterRun()
        {
        }

        /// <summary>
        /// This resolver fetches nothing here, so resolutionSucceeded stays false unless
        /// parseUserDataResponse is called from elsewhere.
        /// </summary>
        public override void run()
        {
        }

        /// <summary>
        /// Returns null; parsed controller details come through getControllerHostInfo.
        /// </summary>
        public override ControllerInfoMemento.Builder getControllerInfoMemento()
        {
            return null;
        }

        public override bool resolutionPartiallyCompleted()
        {
            return false;
        }
    }
}
