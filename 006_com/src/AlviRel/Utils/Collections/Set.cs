namespace AlviRel.Utils.Collections
{
    /// <summary>
    /// Java-style set: a collection that holds each element once.
    /// </summary>
    public interface Set<T> : Collection<T>
    {
    }
}
