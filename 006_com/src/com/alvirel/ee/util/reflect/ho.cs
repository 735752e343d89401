using System;

namespace com.alvirel.ee.util.reflect
{
    /// <summary>
    /// Obfuscated name of ReflectionUtilityCommon: cc the class name, cr the simple name.
    /// </summary>
    internal class ho : ReflectionUtilityCommon
    {
        public static string cc(Type type)
        {
            return getName(type);
        }

        public static string cr(Type type)
        {
            return getClassSimpleName(type);
        }
    }
}
