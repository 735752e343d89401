namespace com.alvirel.ee.util.nullable
{
    /// <summary>
    /// Java's unboxing of an enum or number that the caller knows is set; a missing value throws.
    /// </summary>
    public static class NullableTypeUtil
    {
        public static T getNonNullableValue<T>(T? value) where T : struct
        {
            return value.Value;
        }
    }
}
