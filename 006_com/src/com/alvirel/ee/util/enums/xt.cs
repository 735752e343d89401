namespace com.alvirel.ee.util.enums
{
    /// <summary>
    /// Obfuscated name of EnumUtils: d the Java Enum.name of a value.
    /// </summary>
    internal class xt : EnumUtils
    {
        public static string d<T>(int value, T? constant) where T : struct
        {
            return EnumHelper.getName(value, constant);
        }
    }
}
