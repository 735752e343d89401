/*
 * Registers an arbitrary implementation object under a given ObjectName.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.jmxservice
{
    public interface IMBeanRegistrationManager
    {
        void registerMBean(object mbeanImplementation, ObjectName on);
    }
}
