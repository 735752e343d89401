namespace com.alvirel.ee.util.nullable
{
    /// <summary>
    /// Unboxing as Java does it: the value of a nullable, which throws when there is none.
    /// </summary>
    public static class NullableTypeUtil
    {
        public static T getNonNullableValue<T>(T? value) where T : struct
        {
            return value.Value;
        }
    }
}
