/*
 * Forwards a system property lookup by name to SystemUtils.getProperty, adding nothing.
 */
namespace com.alvirel.ee.util.system
{
    internal static class SystemUtil
    {
        public static string getProperty(string name)
        {
            return SystemUtils.getProperty(name);
        }
    }
}
