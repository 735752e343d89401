using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.netviz.service
{

    /// <summary>
    /// Service life cycle listener for <seealso cref="NetVizCollectorService"/>
    /// </summary>
    public interface INetVizServiceLifeCycleListener
    {
        /// <summary>
        /// restart takes the same service properties as start.
        /// </summary>
        void stop();

        void start(ADMap<string, string> serviceProperties);

        void restart(ADMap<string, string> serviceProperties);
    }
}
