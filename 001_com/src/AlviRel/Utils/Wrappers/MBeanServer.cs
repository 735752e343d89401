/*
 * Accepts register and unregister calls for an ObjectName and performs no action for either.
 */
namespace AlviRel.Utils.Wrappers
{
    class MBeanServer
    {
        public void registerMBean(object ob, ObjectName name)
        {
        }

        public void unregisterMBean(ObjectName name)
        {
        }
    }
}
