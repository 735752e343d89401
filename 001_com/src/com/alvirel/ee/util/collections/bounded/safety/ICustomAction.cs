namespace com.alvirel.ee.util.collections.bounded.safety
{

    /// <summary>
    /// Callbacks for things like a Memory folks collection exceeding its (sadly and wrongly) static limits. This is agent-specific and so on the other side of the boundary from DS and Controller and other stuff like that, which is why it is an interface rather than something more specific.
    /// </summary>
    public interface ICustomAction
    {

        /// <summary>
        /// Signal that the collection has exceeded its limit.
        /// </summary>
        /// <param name="collection"> a SharedBoundsEnforcer is guaranteed to result in this being called with itself. </param>
        void aboveCapacity(IBoundedCollection collection);


        /// <summary>
        /// Resets the action's state.
        /// </summary>
        void reset();
    }
}
