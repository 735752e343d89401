namespace com.alvirel.ee.util.system
{
    /// <summary>
    /// The system properties as the analytics writer reads them, through SystemUtils.
    /// </summary>
    internal static class SystemProperties
    {
        public static string getProperty(string propName, string def)
        {
            return SystemUtils.getProperty(propName, def);
        }
    }
}
