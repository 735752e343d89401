namespace com.alvirel.ee.util.collections
{
    /// <summary>
    /// Any object which wants to be a CircularQueueElement must implement CircularQueueElement.
    /// </summary>
    public interface ICircularQueueElement
    {
        /// <summary>
        /// Copies the state of copyFrom into this element.
        /// </summary>
        void copy(ICircularQueueElement copyFrom);

    }
}
