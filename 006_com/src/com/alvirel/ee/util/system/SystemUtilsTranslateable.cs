/*
 * Typed getters over SystemUtils.getProperty. The default is turned into text and used when the
 * property is missing or empty, then Convert parses the result and throws FormatException for
 * stored text that is not a number or a boolean.
 */
using System;
namespace com.alvirel.ee.util.system
{
    class SystemUtilsTranslateable
    {
        public static int getIntProperty(string propName, int def)
        {
            return Convert.ToInt32(SystemUtils.getProperty(propName, Convert.ToString(def)));
        }

        public static long getLongProperty(String propName, long def)
        {
            return Convert.ToInt64(SystemUtils.getProperty(propName, Convert.ToString(def)));
        }

        public static bool getBooleanProperty(string propName, bool def)
        {
            return Convert.ToBoolean(SystemUtils.getProperty(propName, Convert.ToString(def)));
        }

        public static bool hasProperty(string propName)
        {
            return SystemUtils.getProperty(propName) != null;
        }
    }
}
