namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Obfuscated name of the Java HashSet: vv add, be remove.
    /// </summary>
    public class no<T> : ADHashSet<T>
    {
        public no()
        {
        }

        public no(int size) : base(size)
        {
        }

        public virtual bool vv(T item)
        {
            return add(item);
        }

        public virtual bool be(T item)
        {
            return remove(item);
        }
    }
}
