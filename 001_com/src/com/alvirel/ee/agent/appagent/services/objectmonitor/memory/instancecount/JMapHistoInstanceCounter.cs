/*
 * The option setter ignores its input, and getExternalName returns the class name unchanged.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount {
    internal class JMapHistoInstanceCounter {
        public void setJMapHistoOption(string jmapHistoOption) {}

        public static string getExternalName(string className) => className;
    }
}
