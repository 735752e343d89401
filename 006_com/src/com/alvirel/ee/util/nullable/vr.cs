namespace com.alvirel.ee.util.nullable
{
    /// <summary>
    /// Nullable helpers: hq unboxes a value the caller has checked is present.
    /// </summary>
    internal static class vr
    {
        public static T hq<T>(T? value) where T : struct
        {
            return value.Value;
        }
    }
}
