namespace com.alvirel.ee.util.collections.bounded
{
    /// <summary>
    /// Coordinator of how the different BoundsEnforcers coordinate their use of upper/lower bounds.
    /// </summary>
    public interface IBoundsMonitor
    {

        /// <summary>
        /// Adds an enforcer to the set whose bounds this monitor coordinates.
        /// </summary>
        void registerCollection(SharedBoundsEnforcer boundsEnforcer);
    }
}
