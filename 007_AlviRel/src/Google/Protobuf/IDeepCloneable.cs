namespace Google.Protobuf
{
    /// <summary>
    /// Returning T rather than object spares callers a cast.
    /// </summary>
    public interface IDeepCloneable<T>
    {
        /// <summary>
        /// Creates a deep clone of this object.
        /// </summary>
        /// <returns>
        /// A deep clone of this object.
        /// </returns>
        T Clone();
    }
    
}
