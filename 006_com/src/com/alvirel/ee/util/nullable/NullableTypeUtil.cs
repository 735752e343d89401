namespace com.alvirel.ee.util.nullable
{
    /// <summary>
    /// Java's unboxing: the value of a nullable the caller holds to be present; null throws.
    /// </summary>
    internal class NullableTypeUtil
    {
        public static T getNonNullableValue<T>(T? value) where T : struct
        {
            return value.Value;
        }
    }
}
