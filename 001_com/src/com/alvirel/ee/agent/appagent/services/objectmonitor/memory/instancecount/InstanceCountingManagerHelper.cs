/*
 * defineJava9AttachProperties returns true every time, without reading or using the logger passed
 * in.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.objectmonitor.config.boot;


namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount {
    public class InstanceCountingManagerHelper {
        public InstanceCountingManagerHelper() { }

        public bool defineJava9AttachProperties(ILogger logger) => true;
    }
}
