namespace com.alvirel.ee.util.enums
{
    /// <summary>
    /// EnumHelper under the name the transaction-monitor links use: getValue is the constant's name.
    /// </summary>
    internal class Enumeration : EnumHelper
    {
        public static string getValue<T>(int enumVal, T? constant) where T : struct
        {
            return getName(enumVal, constant);
        }
    }
}
