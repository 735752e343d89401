namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Another name of Collection, used by the memory calculators.
    /// </summary>
    public interface NKeyList<T> : Collection<T>
    {
    }
}
