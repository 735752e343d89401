/*
 * Instance counter lifecycle: init and enable return bools, configure takes settings, run returns
 * counted instances, and disable returns nothing.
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
