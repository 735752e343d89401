/*
 * Returns a new MBeanServer on every getPlatformMBeanServer call, never a shared instance.
 */
namespace AlviRel.Utils.Wrappers
{
    class ManagementFactory
    {
        public static MBeanServer getPlatformMBeanServer()
        {
            return new MBeanServer();
        }
    }
}
