/*
 * registerMBean and unregisterMBean have empty bodies, so calls return immediately with no effect.
 */
namespace AlviRel.Utils.Wrappers
{
	class MBeanServer
	{

        public void registerMBean(object ob,ObjectName name)
        {

        }

        public void unregisterMBean(ObjectName name)
        {

        }
	}
}
