namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// containsKey of ns, under the name d that ns also gives its key set.
    /// </summary>
    public interface IKeyLookup<K>
    {
        bool d(K key);
    }
}
