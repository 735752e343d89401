namespace com.alvirel.ee.util.collections.bounded
{
    /// <summary>
    /// Defines the action to take when the bound is exceeded.
    /// </summary>
    public enum BoundsPolicy
    {
        /// <summary>
        /// Log a warning. This is the default for backwards compatibility.
        /// </summary>
        WARN_IF_BOUND_EXCEEDED,


        /// <summary>
        /// Silently drop elements that would exceed the bound.
        /// </summary>
        SILENT_FAIL_BOUND_EXCEEDED,

        /// <summary>
        /// Throw an exception.
        /// </summary>
        EXCEPTION_IF_BOUND_EXCEEDED,


        /// <summary>
        /// Call the appropriate action on the configured handler (e.g. <seealso cref="CustomAction"/> or whatever CustomAction inheritor is configured).
        /// </summary>

        CALL_ACTION_IF_BOUND_EXCEEDED
    }
}
