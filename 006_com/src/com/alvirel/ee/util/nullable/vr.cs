namespace com.alvirel.ee.util.nullable
{
    /// <summary>
    /// Obfuscated name of NullableTypeUtil: hq getNonNullableValue.
    /// </summary>
    internal class vr : NullableTypeUtil
    {
        public static T hq<T>(T? value) where T : struct
        {
            return getNonNullableValue(value);
        }
    }
}
