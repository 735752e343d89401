/*
 * getPlatformMBeanServer builds a new MBeanServer on every call instead of sharing one.
 */
namespace AlviRel.Utils.Wrappers
{
	class ManagementFactory
	{

        public static MBeanServer getPlatformMBeanServer() {
            return new MBeanServer();
        }
	}
}
