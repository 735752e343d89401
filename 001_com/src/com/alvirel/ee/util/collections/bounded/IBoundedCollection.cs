namespace com.alvirel.ee.util.collections.bounded
{
    /// <summary>
    /// Dealing with a SharedBoundsEnforcer that is in the process of resizing its limit means dealing with subtle issues.
    /// </summary>
    public interface IBoundedCollection
    {
        /// <returns> Guaranteed actual current size of the collection. </returns>
        int getCurrentSize();

        /// <summary>
        /// Don't use this to resize the bounds incrementally. It's only to be done once at the beginning for transitioning the collection out of UnboundedOne mode (so that it can be both silent about it, and for other reasons). The reason is the size might be in the process of being decreased, and it's just more complicated to resize it both up and down at the same time. The code should make it so that the thing that tries to resize it always resizes it up!
        /// </summary>
        void _resize(int newLimit);

        /// <summary>
        /// Should not be used in concert with <seealso cref="_resize(int)"/>.
        /// </summary>
        /// <param name="newUpperBound"> </param>
        void setNewUpperBound(int newUpperBound);

        /// <summary>
        /// Nullable, so a policy of null can be passed.
        /// </summary>
        void setNewPolicy(BoundsPolicy? policy);

        /// <summary>
        /// The shared enforcer that applies this collection's bound.
        /// </summary>
        SharedBoundsEnforcer getBoundsEnforcer();

        /// <summary>
        /// Turns the warning at 80 percent of the bound on or off.
        /// </summary>
        void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning);
    }
}
