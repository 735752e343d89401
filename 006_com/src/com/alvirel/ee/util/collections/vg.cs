namespace com.alvirel.ee.util.collections
{
    /// <summary>
    /// Obfuscated name of ArrayUtils: dd is Java's Arrays.toString.
    /// </summary>
    internal class vg : ArrayUtils
    {
        public static string dd(object[] array)
        {
            return array == null ? "null" : "[" + string.Join(", ", array) + "]";
        }
    }
}
