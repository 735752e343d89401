/*
 * Implements the leak manager, service property listener and agent runnable interfaces with empty
 * method bodies. Construction, init, property changes, run and setOperationsManager do nothing,
 * and the class keeps no state.
 */
using com.alvirel.ee.agent.appagent.services.objectmonitor.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.agent.appagent.kernel.spi;
using AlviRel.Common.Translation;


namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
    public class LeakManager : ILeakManager, IServicePropertyListener, IAgentRunnable
    {
        [JavaNotImplemented]
        public LeakManager()
        {

        }

        [JavaNotImplemented]
        public void init(ADMap<string, string> serviceProperties)
        {
        }

        /// <summary>
        /// Returns true for any add id without recording it. removeIfLeakObject below behaves the
        /// same way.
        /// </summary>
        [JavaNotImplemented]
        public bool registerLeakingObject(long addId)
        {
            return true;
        }

        [JavaNotImplemented]
        public bool removeIfLeakObject(long addId)
        {
            return true;
        }

        [JavaNotImplemented]
        public void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
        {

        }

        [JavaNotImplemented]
        public void run()
        {

        }

        [JavaNotImplemented]
        public void setOperationsManager(IAgentOperationsManager opMgr)
        {

        }


    }
}
