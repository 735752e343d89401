/*
 * Instance counting lifecycle. init and enable report success as a bool, configure takes settings,
 * and run returns a list of InstanceInfo.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
    public interface IInstanceCounter
    {
        bool init();

        void configure(InstanceCounterConfig config);

        IList<InstanceInfo> run();

        bool enable();

        void disable();
    }
}
