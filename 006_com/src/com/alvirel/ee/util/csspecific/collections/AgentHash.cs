namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// The agent's hash map under the name the error keys use.
    /// </summary>
    public class AgentHash<K, V> : HashMap<K, V>
    {
    }
}
