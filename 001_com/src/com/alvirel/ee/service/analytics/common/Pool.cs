namespace com.alvirel.ee.service.analytics.common
{
    /// <summary>
    /// Items returned to the pool are reset first, so a caller must not use an item after returning
    /// it.
    /// </summary>
    public interface Pool<I>
    {
        /// <summary>
        /// Before returning the unused object, resets the contents of the object.
        /// </summary>
        void resetAndReturn(I item);
    }

}
