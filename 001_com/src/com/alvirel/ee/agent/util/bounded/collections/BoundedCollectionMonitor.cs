/*
 * Implements IBoundsMonitor. getInstance creates a new monitor on every call rather than sharing
 * one, and registerCollection, startMonitoring and run take their arguments without doing any
 * work.
 */
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.collections.bounded;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    public class BoundedCollectionMonitor : IBoundsMonitor
    {
        [JavaNotImplemented]
        public static BoundedCollectionMonitor getInstance()
        {
            return new BoundedCollectionMonitor();
        }

        [JavaNotImplemented]
        public void registerCollection(SharedBoundsEnforcer boundsEnforcer)
        {;}

        [JavaNotImplemented]
        public void startMonitoring(IAgentSchedulerManager agentSchedulerManager)
        {;}

        [JavaNotImplemented]
        public void run()
        {;}
    }
}
