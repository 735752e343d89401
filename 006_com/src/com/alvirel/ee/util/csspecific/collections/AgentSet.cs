/*
 * Generic set type that takes all its behavior from ADHashSet.
 */
namespace com.alvirel.ee.util.csspecific.collections
{
    public class AgentSet<T> : ADHashSet<T>
    {
    }
}
